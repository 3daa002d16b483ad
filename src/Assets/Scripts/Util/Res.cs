/*
 * Keeps the game's display language along with lazily loaded caches of sprites, audio clips and
 * prefabs, all read from Unity Resources folders and held in static dictionaries. Language decides
 * which suffix the two suffix methods return, and SpriteGet appends the sprite suffix before
 * looking a name up. Each getter checks its cache first and calls Resources only on a miss, so
 * later requests are answered from memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class Res
    {
        /// <summary>
        /// Only the exact SystemLanguage.Chinese value switches the suffixes; ChineseSimplified,
        /// ChineseTraditional and every other language get the English or empty suffix.
        /// </summary>
        public static SystemLanguage Language = SystemLanguage.English;      
        
        /// <summary>
        /// Maps the logical directory names that SpriteGet accepts to paths under a Resources
        /// folder; a name missing here cannot be loaded and is logged as an error.
        /// </summary>
        public static readonly Dictionary<string, string> TextureDirectName = new Dictionary<string, string>()
        {        
            {"GameScreen","Textures/GameScreen/GamePage_Solitaire"},    
            {"StandardCard","Textures/GameScreen/StandCard"},          
            {"Moregame","Textures/Moregame"},                
            {"QuitScreen","Textures/QuitScreen"},        
            {"Setting","Textures/Setting"},   
            {"TRoot","Textures/TRoot"},
            {"DailyChallenge","Textures/DailyChallenge"},
            {"ArchieveBadge","Textures/Archievement"},
           
        };

        /// <summary>
        /// The outer key is a TextureDirectName key and the inner key is a sprite's asset name;
        /// SpriteGet fills it one whole directory at a time.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Sprite>> Textures = new Dictionary<string, Dictionary<string, Sprite>>();
        public static Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();
        public static Font DefaultFont = null;
        public static Dictionary<string, GameObject> gameObjects = new Dictionary<string, GameObject>();

        static Res()
        {
            // Loads Unity's built-in Arial font once, before the first use of any member of this
            // class.
            DefaultFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        }

        public static GameObject GameObjects(string prefabName)
        {
            if (gameObjects.ContainsKey(prefabName))
                return gameObjects[prefabName];

            Debug.Log(string.Format("load Prefab: {0}", prefabName));
            // The key is added with whatever Resources.Load returns for the path made of Prefabs/
            // and the name, so each prefab path is loaded at most once.
            gameObjects.Add(prefabName, Resources.Load<GameObject>("Prefabs/" + prefabName));
            return gameObjects[prefabName];
        }

        public static void Intial()
        {    
            Language = Application.systemLanguage;

            {
                Language = SystemLanguage.English;
            } 
        }

        public static string WordsCultureSuffixGet()
        {
            // The words suffix differs from the sprite suffix: Chinese gives "_ch" here but "_chn"
            // in SpriteCultureSuffixGet, and other languages get "_en" here but nothing there.
            if(Language==SystemLanguage.Chinese)
            {
                return "_ch";
            }
            else
            {
                return "_en";
            }   
        }

        public static AudioClip GetAudioClip(string audioName)
        {
            if (AudioClips.ContainsKey(audioName))
                return AudioClips[audioName];

            Debug.Log("Load audio clips");
            // A miss reloads every clip under Sounds and replaces the whole cache, keyed by clip
            // name; two clips with the same name make ToDictionary throw, and a name still absent
            // after the reload makes the indexer throw KeyNotFoundException.
            AudioClips = Resources.LoadAll<AudioClip>("Sounds").ToDictionary(s => s.name);
            return AudioClips[audioName];
        }
        
        public static string SpriteCultureSuffixGet()
        {
            string suffix = string.Empty;

            if (Language == SystemLanguage.Chinese)
            {
                suffix = "_chn";
                return suffix;
            }
            else
            {
                return suffix;
            }
        }

        public static Sprite SpriteGet(string directoryName, string name,bool isCurrentUICulture=false)
        {
            Sprite sprite = null;

            if (string.IsNullOrEmpty(directoryName) || string.IsNullOrEmpty(name))
                return sprite;

            if (isCurrentUICulture)
            {
                // For example, the name "Back" becomes "Back_chn" when Language is Chinese and
                // stays "Back" otherwise, so localized sprites must carry that suffix in their
                // asset names.
                name += SpriteCultureSuffixGet();
            }     

            //找所有TExture 
            if(string.IsNullOrEmpty(directoryName))
            {
                var textures = Textures.ToList();
                for(int i=0;i<textures.Count;i++)
                {
                    var texture = textures[0].Value;
                    if(texture.ContainsKey(name))
                    {
                        sprite = texture[name];
                        return sprite;
                    }
                }
            }

            // A directory that is already cached is never reloaded, so a name absent from it
            // returns null directly.
            if (Textures.ContainsKey(directoryName))
            {
                var texture = Textures[directoryName];
                if (texture.ContainsKey(name))
                {
                    sprite = texture[name];
                    return sprite;
                }
            }
            else if (TextureDirectName.ContainsKey(directoryName))
            {   
                Debug.Log("load texture: " + directoryName);
                // The whole directory is loaded and cached even when the requested sprite is not
                // in it; duplicate sprite names inside one directory make ToDictionary throw.
                var texture = Resources.LoadAll<Sprite>(TextureDirectName[directoryName]).ToDictionary(s => s.name);
                Textures.Add(directoryName, texture);               

                if (texture.ContainsKey(name))
                {
                    sprite = texture[name];  
                    return sprite;
                }
            }
            else
            {
                Debug.LogError("reading <Texture Dir Name> error");
            }
            
            return sprite;
        }

    }
}
