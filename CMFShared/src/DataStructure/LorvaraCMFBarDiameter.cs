/*
 * Holds a fixed set of bar diameters as shared instances, each with a display label and a numeric
 * value, in millimetres according to the field comments. An implicit conversion turns a double
 * into the matching instance. Because the conversion hands back the shared objects, reference
 * comparison against the static fields works.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFBarDiameter
    {
        /// <summary>
        /// Value 0 with label "None"; a double of 0 converts to this instance.
        /// </summary>
        public static LorvaraCMFBarDiameter None = new LorvaraCMFBarDiameter() { Label = "None", Value = 0 };

        /// <summary>
        /// 6mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _6 = new LorvaraCMFBarDiameter() { Label = "6", Value = 6 };

        /// <summary>
        /// 8mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _8 = new LorvaraCMFBarDiameter() { Label = "8", Value = 8 };

        /// <summary>
        /// 12mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _12 = new LorvaraCMFBarDiameter() { Label = "12", Value = 12 };

        /// <summary>
        /// 16mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _16 = new LorvaraCMFBarDiameter() { Label = "16", Value = 16 };

        /// <summary>
        /// 10mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _10 = new LorvaraCMFBarDiameter() { Label = "10", Value = 10 };

        /// <summary>
        /// 20mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _20 = new LorvaraCMFBarDiameter() { Label = "20", Value = 20 };

        /// <summary>
        /// 25mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _25 = new LorvaraCMFBarDiameter() { Label = "25", Value = 25 };

        /// <summary>
        /// 32mm bar
        /// </summary>
        public static LorvaraCMFBarDiameter _32 = new LorvaraCMFBarDiameter() { Label = "32", Value = 32 };

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Compares the input for exact double equality with each field's Value, in ascending
        /// order. For example, 12.0 returns _12, while 12.5, or a computed value such as 11.9999,
        /// matches nothing and throws NotSupportedException.
        /// </summary>
        public static implicit operator LorvaraCMFBarDiameter(double value)
        {
            if (value == None.Value)
                return None;
            if (value == _6.Value)
                return _6;
            if (value == _8.Value)
                return _8;
            if (value == _10.Value)
                return _10;
            if (value == _12.Value)
                return _12;
            if (value == _16.Value)
                return _16;
            if (value == _20.Value)
                return _20;
            if (value == _25.Value)
                return _25;
            if (value == _32.Value)
                return _32;

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Setters are private, so the Value each conversion compares against stays fixed after the
        /// static initializers run.
        /// </summary>
        public string Label { get; private set; }
        public double Value { get; private set; }
    }
}
