/*
 * Offers two slab continuity choices, simply supported and continuous, as shared static instances;
 * ToString returns the label, so a choice prints as its label.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFSlabContinuity
    {
        public static LorvaraCMFSlabContinuity SimplySupported = new LorvaraCMFSlabContinuity() { Label = "Simply Supported" };
        public static LorvaraCMFSlabContinuity Continuous = new LorvaraCMFSlabContinuity() { Label = "Continuous" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
