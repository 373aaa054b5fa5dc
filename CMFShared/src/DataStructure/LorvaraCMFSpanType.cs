/*
 * Offers single and double span as two shared static instances, each printed by ToString as its
 * label text.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFSpanType
    {
        public static LorvaraCMFSpanType SINGLESPAN = new LorvaraCMFSpanType() { Label = "Single Span" };
        public static LorvaraCMFSpanType DOUBLESPAN = new LorvaraCMFSpanType() { Label = "Double Span" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
