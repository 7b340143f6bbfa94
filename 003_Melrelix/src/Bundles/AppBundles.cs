/*
 * Static registry of resource bundle instances and of the bundle groups that screens load
 * together. The group arrays reference the single instances declared here, so a bundle can be
 * shared by several groups. The persistent group wraps its members with asPersistent.
 */
using ActionLib.Engine.Resources;

namespace Melrelix.Bundles
{
    static class AppBundles
    {
        /// <summary>
        /// Declared before the group arrays below, because static initializers run in textual order
        /// and a later declaration would leave those arrays holding null.
        /// </summary>
        public static readonly ResourceBundle common = new CommonBundle();
        public static readonly ResourceBundle locParticles = new LocParticles();
        public static readonly ResourceBundle commonParticles = new CommonParticles();
        public static readonly ResourceBundle effectsBundle = new EffectsBundle();

        public static readonly ResourceBundle preloader = new PreloaderBundle();

        public static readonly ResourceBundle mainMenu = new MainMenuBundle();

        public static readonly ResourceBundle intro = new IntroBundle();
        public static readonly ResourceBundle introMusic = new IntroMusic();
        public static readonly ResourceBundle selectPack = new PackScreenBundle();
        public static readonly ResourceBundle location = new LocBundle();
        /// <summary>
        /// packIcons appears in the location, persistent and select-pack groups.
        /// </summary>
        public static readonly ResourceBundle packIcons = new PackIconsBundle();

        /** LocationBundles */
        public static readonly ResourceBundle[] locationBundles =
        {
            location, AppBundles.locParticles, SoundRes.locMusicBundle, packIcons
        };

        /** PersistentBundles */
        public static readonly ResourceBundle[] persistentBundles = 
        {
            SoundRes.effectsBundle.asPersistent(), AppBundles.common.asPersistent(),  AppBundles.commonParticles.asPersistent(), SoundRes.menuMusicBundle.asPersistent(),
            effectsBundle.asPersistent(), packIcons.asPersistent()
        };

        /** MainMenuScreenBundles */
        public static readonly ResourceBundle[] mainMenuBundles =
        {
            AppBundles.mainMenu
        };

        /** SelectPackScreenBundles */
        public static readonly ResourceBundle[] selectPackScreenBundles = 
        {
            AppBundles.selectPack, packIcons 
        };

        /** MovieShopScreenBundles */
        public static readonly ResourceBundle[] movieShopScreenBundles = 
        {
            AppBundles.location
        };

        /// <summary>
        /// The intro group loads the location bundle and the intro sound and music bundles
        /// alongside the intro bundle.
        /// </summary>
        public static readonly ResourceBundle[] introBundles =
        {
            AppBundles.intro, AppBundles.location, SoundRes.introBundle, AppBundles.introMusic
        };
    }
}
