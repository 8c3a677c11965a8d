/*
 * Stores the animation settings flags and the options applied to update animations, and reports
 * through Enabled whether any animation is switched on.
 */
namespace C1.Chart
{
    internal class AnimationHelperBase
    {
        private AnimationOptions _updateOptions = new AnimationOptions();
        private AnimationSettings _settings;

        public AnimationOptions UpdateOptions
        {
            get { return _updateOptions; }
            set { _updateOptions = value; }
        }

        public AnimationSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public bool Enabled
        {
            get
            {
                // Load and Update are tested as separate bits, so either one alone enables
                // animation and a zero Settings value disables it.
                return (Settings & AnimationSettings.Load) != 0 || (Settings & AnimationSettings.Update) != 0;
            }
        }
    }
}
