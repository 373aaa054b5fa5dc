/*
 * Represents single or double mesh layers as shared instances holding the layer count 1 or 2,
 * convertible from an integer through Convert or implicitly.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFMeshLayer
    {
        public static LorvaraCMFMeshLayer Single = new LorvaraCMFMeshLayer() { Label = "Single", PrisaviaValue = 1 };

        public static LorvaraCMFMeshLayer Double = new LorvaraCMFMeshLayer() { Label = "Double", PrisaviaValue = 2 };

        /// <summary>
        /// 1 returns Single and 2 returns Double; 0 or any other integer throws
        /// NotSupportedException.
        /// </summary>
        public static LorvaraCMFMeshLayer Convert(int prisaviaValue)
        {
            if (LorvaraCMFMeshLayer.Single.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshLayer.Single;
            if (LorvaraCMFMeshLayer.Double.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshLayer.Double;

            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFMeshLayer(int value)
        {
            return Convert(value);
        }

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Private setters keep the shared values fixed for comparison.
        /// </summary>
        public string Label { get; private set; }
        public int PrisaviaValue { get; private set; }
    }
}
