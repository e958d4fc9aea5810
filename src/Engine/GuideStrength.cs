namespace Glide.Engine
{
    // How early the guide steps in; stored as AppConfig.Strength.
    public enum GuideStrength
    {
        /// <summary>
        /// The numeric values are saved in the config, so renumbering them changes how saved
        /// settings load.
        /// </summary>
        Safe = 0,
        Medium = 1,
        Gaming = 2
    }
}
