/*
 * Holds the game's global settings as static fields: screen size, player and level counts, menu
 * transition times, UI colours and the content folder paths used to load sprites, songs, sounds
 * and fonts.
 */
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// General configurations for the game.
    /// </summary>
    public static class Config
    {
        public static Rectangle SafeArea;
        public static float MeterInPx = 64f;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        /// <summary>
        /// Static field initializers run in textual order, so this reads the widths above: (1280,
        /// 720) / 2 = (640, 360). Changing ScreenWidth or ScreenHeight at runtime does not update
        /// it.
        /// </summary>
        public static Vector2 ScreenCenter = new Vector2(ScreenWidth, ScreenHeight) / 2;
        public static int PlayerNumber = 4;
        public static int LevelNumber = 4;
        public static float TransitionOnTime = 0.5f;
        public static float TransitionOffTime = 0.5f;
        public static Color MenuEntryColor = Color.White;
        public static Color MenuEntrySelectedColor = new Color(51, 0, 102);
        public static Color TitleColor = new Color(51, 0, 102);
        public static Color TextColor = Color.White;

        // - Directory Paths -
        public static string BackgroundsSpritesPath = @"Sprites\Backgrounds\";
        public static string ThemesPath = @"Songs/";
        public static string CharactersSoundsPath = @"Sounds\Characters\";
        public static string LevelsSoundsPath = @"Sounds\Levels\";
        public static string MapObjectsSoundsPath = @"Sounds\MapObjects\";
        public static string ItemsSoundsPath = @"Sounds\Items\";
        public static string ScreenManagerSoundsPath = @"Sounds\ScreenManager\";
        public static string GameFontsPath = @"Fonts/Game/";
        public static string UserInterfaceFontsPath = @"Fonts/UserInterface/";
    }
}
