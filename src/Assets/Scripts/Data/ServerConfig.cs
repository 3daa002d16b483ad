/*
 * Lazily creates one shared ServerConfig holding NoAdGameTime and Sync, plus a streaming-assets
 * path read once when the type initializes.
 */
namespace Assets.Scripts.Data
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using UnityEngine;

    public class ServerConfig
    {
        public static readonly string ThemeLocalPathURL = Application.streamingAssetsPath;

        private static ServerConfig _instance;
        public int NoAdGameTime;
        public bool Sync;

        public ServerConfig() { }

        public static ServerConfig Instance
        {
            get
            {
                return _instance ?? (_instance = new ServerConfig());
            }
        }
    }
}
