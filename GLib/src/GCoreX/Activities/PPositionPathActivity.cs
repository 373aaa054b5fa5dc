/*
 * Moves a Target along a path by pairing each knot with a position. The inherited knot search
 * picks the two knots around the current progress, and SetRelativeTargetValue blends their
 * positions linearly and passes the result to the target. Positions and knots are parallel arrays
 * with one entry per knot. They can be given directly or built from a GraphicsPath through
 * PositionPath, which spaces knots by distance along the path so the target covers equal lengths
 * in equal progress.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore.Util;
using GCore.Activities;

namespace GCoreX.Activities
{
	/// <summary>
	/// Undocumentated
	/// </summary>
	public class PPositionPathActivity : PPathActivity
	{
		#region Fields
		
		protected PointF[] positions;
		protected Target target;
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Leaves knots and positions null, so both have to be supplied, for example through
		/// PositionPath, before SetRelativeTargetValue runs, since it indexes both arrays.
		/// </summary>
		public PPositionPathActivity(long duration, long stepInterval, Target aTarget) : this(duration, stepInterval, aTarget, null, null)
		{
		}
		
		public PPositionPathActivity(long duration, long stepInterval, Target aTarget, float[] knots, PointF[] positions) : this(duration, stepInterval, 1, ActivityMode.SourceToDestination, aTarget, knots, positions)
		{
		}
		
		public PPositionPathActivity(long duration, long stepInterval, int loopCount, ActivityMode mode, Target aTarget, float[] knots, PointF[] positions) : base(duration, stepInterval, loopCount, mode, knots)
		{
			target = aTarget;
			this.positions = positions;
		}
        #endregion
        #region Accessor methods
        public override bool IsAnimation
        {
            get { return true; }
        }

        public virtual PointF[] Positions
        {
            get
            {
                return positions;
            }

            set
            {
                positions = value;
            }
        }

        /// <summary>
        /// Flattens the given path in place, then closes the loop by repeating the first point as
        /// an extra last position. Each knot is the share of the total length covered so far, and
        /// the last is set to 1. Example: the square (0,0), (10,0), (10,10), (0,10) has a length of
        /// 40 with the closing side and gets knots 0, 0.25, 0.5, 0.75, 1.
        /// </summary>
        public virtual GraphicsPath PositionPath
        {
            set
            {
                value.Flatten();
                PointF[] values = value.PathPoints;
                // add one for the last knot
                int len = values.Length + 1;
                PointF[] points = new PointF[len];
                float[] knots = new float[len];

                float totDist = 0;
                for (int i = 0; i < len; i++)
                {
                    if (i == len - 1)
                    {
                        // last knot: equals first position
                        points[i] = values[0];
                    }
                    else
                    {
                        points[i] = values[i];
                    }
                    if (i > 0)
                    {
                        totDist += PUtil.DistanceBetweenPoints(points[i - 1], points[i]);
                    }
                }

                for (int i = 0; i < len; i++)
                {
                    if (i > 0)
                    {
                        if (i < len - 1)
                        {
                            float distBetweenPoints = PUtil.DistanceBetweenPoints(points[i - 1], points[i]);
                            knots[i] = knots[i - 1] + distBetweenPoints / totDist;
                        }
                        else
                        {
                            knots[i] = 1f;
                        }
                    }
                }
                Positions = points;
                Knots = knots;
            }

        }
        #endregion
        #region Methods
        
        public virtual PointF GetPosition(int index)
        {
            return positions[index];
        }
        
        public virtual void SetPosition(int index, PointF position)
        {
            positions[index] = position;
        }

        public override void SetRelativeTargetValue(float zeroToOne, int startKnot, int endKnot)
        {
            PointF startPos = GetPosition(startKnot);
            PointF endPos = GetPosition(endKnot);

            // Linear blend: at 0.5 between (0,0) and (10,20) the target receives (5,10).
            target.SetPosition(startPos.X + zeroToOne * (endPos.X - startPos.X), startPos.Y + zeroToOne * (endPos.Y - startPos.Y));
        }
        #endregion
        #region Public nested classes
        public interface Target
        {
            void SetPosition(float x, float y);
        }
        #endregion Public nested classes
    }
}
