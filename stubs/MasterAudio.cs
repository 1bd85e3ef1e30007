/*
 * Stand-in for Master Audio (DarkTonic.MasterAudio): nothing plays; every sound, playlist change
 * and volume the game asks for is recorded in Engine.Log. SafeInstance is the MasterAudio object
 * of the running game. Only the members the game calls.
 */
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio instance;
        static float masterVolume = 1, playlistVolume = 1;

        public static MasterAudio SafeInstance => instance;
        public static bool IsWarming => false;

        public static float MasterVolumeLevel
        {
            get => masterVolume;
            set { masterVolume = value; Engine.Record("audio: master volume " + value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static float PlaylistMasterVolume
        {
            get => playlistVolume;
            set { playlistVolume = value; Engine.Record("audio: playlist volume " + value.ToString(CultureInfo.InvariantCulture)); }
        }

        void Awake() => instance = this;

        public static void PlaySound(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0) =>
            Engine.Record("audio: play " + sType + (delaySoundTime > 0 ? " after " + delaySoundTime.ToString(CultureInfo.InvariantCulture) + " s" : ""));

        public static void ChangePlaylistByName(string playlistControllerName, string playlistName) =>
            Engine.Record("audio: playlist " + playlistControllerName + " " + playlistName);

        public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime) =>
            Engine.Record("audio: fade playlists to " + targetVolume.ToString(CultureInfo.InvariantCulture));

        internal static void Reset()
        {
            instance = null;
            masterVolume = playlistVolume = 1;
        }
    }
}
