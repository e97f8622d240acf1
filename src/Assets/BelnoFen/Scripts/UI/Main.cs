
/*
 * Keeps one persistent root object for the game. The first instance to wake becomes Instance,
 * survives scene loads and runs the game initialization once, while any later copy destroys
 * itself. It also passes application focus changes to the pause logic, and disposes the file
 * system provider and the audio system when the application quits.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class Main : MonoBehaviour
    {
        public static Main Instance { get; private set; }
        public GameObject[] EggsArray = new GameObject[5]; 
        private int currentMountIndex;
        public GameObject[] WeaponsArray = new GameObject[2];
        private int currentWeaponIndex;
        
        #region Unity events
        /// <summary>
        /// The focus flag is stored before PauseManager.Update runs, so the pause check sees the
        /// new value.
        /// </summary>
        public void OnApplicationFocus(bool focus)
        {
            Global.IsFocused = focus;
            PauseManager.Update();
        }

        public void OnApplicationQuit()
        {
            Global.FileSystemProvider.Dispose();
            AudioSystem.Instance.Dispose();
        }
        #endregion

        public void QuitGame()
        {
            Application.Quit();
        }
        /// <summary>
        /// Use "Awake" so it can grab all the custom parameters first from the backend systems
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            DontDestroyOnLoad(this.gameObject);

            Instance = this;

            GameInitializer.InitGame();
        }

        private void DevFunction()
        {
         
        }
        private void Update()
        {
            
           this.DevFunction();
        }
    }
}
