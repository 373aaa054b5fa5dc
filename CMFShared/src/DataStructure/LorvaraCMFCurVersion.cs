/*
 * Names the current file version as a single shared instance and maps its integer back to it.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFCurVersion
    {
        public static LorvaraCMFCurVersion CMF = new LorvaraCMFCurVersion() { Label = "CMF", PrisaviaValue = 5 };

        /// <summary>
        /// Only 5 is accepted; any other integer throws NotSupportedException.
        /// </summary>
        public static LorvaraCMFCurVersion Convert(int prisaviaValue)
        {
            if (LorvaraCMFCurVersion.CMF.PrisaviaValue == prisaviaValue)
                return LorvaraCMFCurVersion.CMF;

            throw new System.NotSupportedException();
        }

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
        public int PrisaviaValue { get; private set; }
    }
}
