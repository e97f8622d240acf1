/*
 * Defines the weapon kinds as BaseWeapon subclasses whose constructors fill in four stats: Name,
 * Damage, EnergyPerShot and ProjectilesCountMax. Arrow, Stone Axe, Boomerang and Stone also
 * override Price with a fixed amount, and every other weapon here takes Price from BaseWeapon. The
 * classes add no behaviour of their own, so weapons differ only in these values.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [System.Serializable]
    public class ObjectWeaponArrow : BaseWeapon
    {
        public ObjectWeaponArrow()
        {
            Name = "Arrow";
            Damage = 2;
            EnergyPerShot = 15;
            ProjectilesCountMax = 3;
        }

        /// <summary>
        /// Price is a read-only override returning a constant, not a stored field, so it cannot be
        /// changed per instance.
        /// </summary>
        public override int Price
        {
            get { return 10; }
        }
    }

    [System.Serializable]
    public class ObjectWeaponAxe : BaseWeapon
    {
        public ObjectWeaponAxe()
        {
            Name = "Stone Axe";
            // Compared with Arrow, the axe deals one more damage (3 vs 2) but costs twice the
            // energy per shot (30 vs 15) and allows one fewer projectile (2 vs 3).
            Damage = 3;
            EnergyPerShot = 30;
            ProjectilesCountMax = 2;
        }

        public override int Price
        {
            get { return 10; }
        }
    }

    [System.Serializable]
    public class ObjectWeaponBoomerang : BaseWeapon
    {
        public ObjectWeaponBoomerang()
        {
            Name = "Boomerang";
            Damage = 4;
            EnergyPerShot = 50;
            ProjectilesCountMax = 1;
        }

        /// <summary>
        /// At 15, the boomerang has the highest Price among the overrides in this file.
        /// </summary>
        public override int Price
        {
            get { return 15; }
        }
    }

    [System.Serializable]
    public class ObjectWeaponClaws : BaseWeapon
    {
        /// <summary>
        /// No Price override here, so the price is whatever BaseWeapon returns.
        /// </summary>
        public ObjectWeaponClaws()
        {
            Name = "Raptor Claws";
            Damage = 5;
            EnergyPerShot = 45;
            ProjectilesCountMax = 1;
        }
    }

    [System.Serializable]
    public class ObjectWeaponFireball : BaseWeapon
    {
        private ObjectWeaponFireball()
        {
            Name = "Raptor Fireball";
            Damage = 8;
            EnergyPerShot = 60;
            ProjectilesCountMax = 1;
        }
    }

    [System.Serializable]
    public class ObjectWeaponIceWall : BaseWeapon
    {
        private ObjectWeaponIceWall()
        {
            Name = "Ice Wall";
            Damage = 10;
            EnergyPerShot = 60;
            ProjectilesCountMax = 1;
        }
    }

    [System.Serializable]
    public class ObjectWeaponPlesioBuble : BaseWeapon
    {
        private ObjectWeaponPlesioBuble()
        {
            Name = "Plesio Buble";
            Damage = 5;
            EnergyPerShot = 45;
            ProjectilesCountMax = 1;
        }
    }

    [System.Serializable]
    public class ObjectWeaponRocket : BaseWeapon
    {
        private ObjectWeaponRocket()
        {
            Name = "Mech Rocket";
            Damage = 5;
            EnergyPerShot = 5;
            ProjectilesCountMax = 999;
        }
    }

    [System.Serializable]
    public class ObjectWeaponStone : BaseWeapon
    {
        public ObjectWeaponStone()
        {
            Name = "Stone";
            Damage = 2;
            EnergyPerShot = 30;
            ProjectilesCountMax = 2;
        }

        /// <summary>
        /// Stone is the only weapon here whose Price override returns 0.
        /// </summary>
        public override int Price
        {
            get { return 0; }
        }
    }

    [System.Serializable]
    public class ObjectWeaponTaleWave : BaseWeapon
    {
        private ObjectWeaponTaleWave()
        {
            Name = "Tale Wave";
            Damage = 8;
            EnergyPerShot = 50;
            ProjectilesCountMax = 1;
        }
    }

    public class ObjectWeaponWave : BaseWeapon
    {
        public ObjectWeaponWave()
        {
            Name = "Styrako Wave";
            Damage = 8;
            EnergyPerShot = 45;
            ProjectilesCountMax = 1;
        }
    }
}
