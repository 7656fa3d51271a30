/*
 * Singleton created on first access that holds game state across scenes: counters, flags, and next
 * and previous scene. The hearts count is kept in PlayerPrefs. Each set of HeartsCounter saves at
 * once, and Load reads the stored value back through that setter.
 */
using UnityEngine;

namespace Zalmera.Model
{
    public class DataManager
    {
        public int RightBagMoney { get; set; }
        public int SafeRightPile { get; set; }
        public int BackDeskFolders { get; set; }
        public bool ShowPickFishMenu { get; set; }
        public string NextScene { get; set; }

        static DataManager _instance;
        public static DataManager Instance
        {
            get { return _instance ?? (_instance = new DataManager()); }
        }



        string hearts_save_name = "HEARTS";
        int _heartsCounter;
        public int HeartsCounter {
            get {
                // Logs on every read, including each CanCollectHearts check.
                Debug.Log("### HEARTS " + _heartsCounter);

                return _heartsCounter;
            }
        
            set
            {
                _heartsCounter = value;

                Save();
            }
        }


        public bool CanCollectHearts
        {
            get
            {
                // Collecting stays open below 7, e.g. 6 gives true and 7 gives false.
                return HeartsCounter < 7;
            }
        }

        public Scene PrevScene {
            get;
            set;
        }

        /// <summary>
        /// Clears only the three counters; ShowPickFishMenu, NextScene and hearts stay as they are.
        /// </summary>
        public void ResetFlags()
        {
            RightBagMoney = 0;
            SafeRightPile = 0;
            BackDeskFolders = 0;
        }

		public void SetHearts () {
            Load();
		}


        public void Save() 
        {
            PlayerPrefs.SetInt(hearts_save_name, _heartsCounter);
        }

        public void Load()
        {
            // GetInt yields 0 when the key is missing, so a first run starts at 0; the setter
            // writes the value straight back.
            HeartsCounter = PlayerPrefs.GetInt(hearts_save_name);
        }
    }
}
