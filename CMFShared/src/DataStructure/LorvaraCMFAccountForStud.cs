/*
 * Wraps a yes/no choice as two shared instances, Yes and No. Each pairs a display label with a
 * bool, and both directions convert implicitly, so callers can store a bool and show the label.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFAccountForStud
    {
        /// <summary>
        /// Apply Account for Stud?
        /// </summary>
        public static LorvaraCMFAccountForStud Yes = new LorvaraCMFAccountForStud() { Label = "Yes", PrisaviaValue = true };

        /// <summary>
        /// Do not apply
        /// </summary>
        public static LorvaraCMFAccountForStud No = new LorvaraCMFAccountForStud() { Label = "No", PrisaviaValue = false };

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Maps a bool back to a shared instance: true gives Yes and false gives No. Callers can
        /// therefore compare results by reference.
        /// </summary>
        public static LorvaraCMFAccountForStud Convert(bool prisaviaValue)
        {
            if (LorvaraCMFAccountForStud.Yes.PrisaviaValue == prisaviaValue)
                return LorvaraCMFAccountForStud.Yes;
            if (LorvaraCMFAccountForStud.No.PrisaviaValue == prisaviaValue)
                return LorvaraCMFAccountForStud.No;

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Reads PrisaviaValue, so converting a null reference to bool throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator bool(LorvaraCMFAccountForStud value)
        {
            return value.PrisaviaValue;
        }

        public static implicit operator LorvaraCMFAccountForStud(bool value)
        {
            return Convert(value);
        }

        public string Label { get; private set; }
        public bool PrisaviaValue { get; private set; }
    }
}
