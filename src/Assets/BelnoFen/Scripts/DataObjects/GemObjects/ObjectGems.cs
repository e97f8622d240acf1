/*
 * Defines the collectible gem kinds as BaseGem subclasses that differ only in the Name and
 * GemValue their parameterless constructors assign. Every small gem is worth 1 and every big gem
 * is worth 10, whatever its colour. All of them are marked [System.Serializable] and add no fields
 * or behaviour beyond what BaseGem holds.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [System.Serializable]
    public class GemGreenSmall : BaseGem
    {
        /// <summary>
        /// Small gems all set GemValue to 1, and the colour changes only the Name.
        /// </summary>
        public GemGreenSmall()
        {
            Name = "Green Small Gem";
            GemValue = 1;
        }
    }

    [System.Serializable]
    public class GemRedBig : BaseGem
    {
        /// <summary>
        /// Big gems all set GemValue to 10, ten times a small gem of any colour.
        /// </summary>
        public GemRedBig()
        {
            Name = "Red Big Gem";
            GemValue = 10;
        }
    }

    [System.Serializable]
    public class GemRedSmall : BaseGem
    {
        public GemRedSmall()
        {
            Name = "Red Small Gem";
            GemValue = 1;
        }
    }

    [System.Serializable]
    public class GemWhiteBig : BaseGem
    {
        public GemWhiteBig()
        {
            Name = "White Big Gem";
            GemValue = 10;
        }
    }

    [System.Serializable]
    public class GemWhiteSmall : BaseGem
    {
        public GemWhiteSmall()
        {
            Name = "White Small Gem";
            GemValue = 1;
        }
    }

    [System.Serializable]
    public class GemYellowBig : BaseGem
    {
        public GemYellowBig()
        {
            Name = "Yellow Big Gem";
            GemValue = 10;
        }
    }

    [System.Serializable]
    public class GemYellowSmall : BaseGem
    {
        public GemYellowSmall()
        {
            Name = "Yellow Small Gem";
            GemValue = 1;
        }
    }
}
