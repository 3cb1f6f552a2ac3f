namespace JalvaLin
{
    /// <summary>
    /// The values the bloom post process runs with (Graphics.BloomProfile); the SET BS... debug commands change them while the game runs
    /// </summary>
    public class BloomSettings
    {
        /// <summary>
        /// How bright (0 to 1) a part of the scene must be to bloom
        /// </summary>
        public float BloomThreshold;

        /// <summary>
        /// How far the bloom is blurred
        /// </summary>
        public float BlurAmount;

        /// <summary>
        /// Strength of the bloom and of the scene under it
        /// </summary>
        public float BloomIntensity;
        /// <summary>
        /// Strength of the scene under the bloom; the default preset keeps it at 1 while the bloom
        /// itself runs at 1.25.
        /// </summary>
        public float BaseIntensity;

        /// <summary>
        /// Colour saturation of the bloom and of the scene under it (0 = grey, 1 = unchanged)
        /// </summary>
        public float BloomSaturation;
        /// <summary>
        /// Saturation of the scene under the bloom, on the same scale as BloomSaturation.
        /// </summary>
        public float BaseSaturation;

        /// <summary>
        /// Ready-made profiles; the first is the default
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings { BloomThreshold = 0.25f, BlurAmount = 4, BloomIntensity = 1.25f, BaseIntensity = 1, BloomSaturation = 1, BaseSaturation = 1 }
        };
    }
}
