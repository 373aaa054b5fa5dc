/*
 * Maps overall progress between zero and one onto one segment of an ascending knot array, then
 * hands that segment's two knot indices and a local fraction to the abstract overload that
 * subclasses implement. SetRelativeTargetValue scans for the first knot not below the progress
 * value, clamps both segment ends to the array, and rescales the value to run from zero to one
 * within the segment.
 */
using System.Drawing.Drawing2D;

using GCore.Activities;

namespace GCoreX.Activities
{
    /// <summary>
    /// Undocumentated
    /// </summary>
    public abstract class PPathActivity : PInterpolatingActivity
    {
        #region Fields
        protected float[] knots;
        #endregion

        #region Constructors
        public PPathActivity(long duration, long stepInterval, float[] knots)
            : this(duration, stepInterval, 0, ActivityMode.SourceToDestination, knots)
        {
        }

        public PPathActivity(long duration, long stepInterval, int loopCount, ActivityMode mode, float[] knots)
            : base(duration, stepInterval, loopCount, mode)
        {
            Knots = knots;
        }
        #endregion

        #region Properties

        public virtual int KnotsLength
        {
            get
            {
                return knots.Length;
            }
        }


        public virtual float[] Knots
        {
            get
            {
                return knots;
            }

            set
            {
                // Stores the given array itself, so later changes made through the caller's
                // reference show here too.
                knots = value;
            }
        }
        #endregion

        #region Methods

        public virtual void SetKnot(int index, float knot)
        {

            knots[index] = knot;
        }


        public virtual float GetKnot(int index)
        {
            return knots[index];
        }

        public override void SetRelativeTargetValue(float zeroToOne)
        {
            int i = 0;
            // Example: knots {0, 0.5, 1} and 0.75 stop the scan at i = 2, giving segment 1 to 2
            // and v = 0.25 / 0.5 = 0.5; at 0 the scan stops at i = 0, both ends clamp to knot 0,
            // and v is 0.
            for (; zeroToOne > knots[i]; i++) ;
            int kstart = i - 1;
            int kend = i;

            if (kstart < 0)
            {
                kstart = 0;
            }

            if (kend > KnotsLength - 1)
            {
                kend = KnotsLength - 1;
            }

            float diffknot = knots[kend] - knots[kstart];
            float myKnot = zeroToOne - knots[kstart];
            float v = myKnot;
            if (diffknot != 0)
                v = myKnot / diffknot;

            SetRelativeTargetValue(v, kstart, kend);
        }
        public abstract void SetRelativeTargetValue(float zeroToOne, int startKnot, int endKnot);

        #endregion
    }
}
