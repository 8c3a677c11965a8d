using System;
using System.Linq;

namespace C1.Win.FlexReport.FlexDesigner
{
    /// <summary>
    /// BBId is a Brick or Band ID.
    /// 
    /// <para>This class represents an ID of a brick or a band and provides methods to find actual bands or bricks based on it.
    /// The IDs are set on loading a report from XML and are used when processing WinForms mouse events. The idea behind this
    /// way of identifying bricks is that they may be moved around, so finding actual bricks and bands based only on indices
    /// may sometimes be unreliable and lead to wrong results.</para>
    /// 
    /// <para>The ID is an integer value. Zero value is reserved to mean absence of the valid ID. If the ID is positive then 
    /// it identifies a brick. If it's negative then it's a band.</para>
    /// </summary>
    internal struct BBId
    {
        /// <summary>
        /// Equal to default(BBId), because Id defaults to 0.
        /// </summary>
        public static readonly BBId Zero = 
            new BBId() { Id = 0 };

        /// <summary>
        /// The counters are shared by all IDs. Bricks count up from 1 and bands count down from -1,
        /// so the two ranges never meet and never yield zero.
        /// </summary>
        static int _nextBrickId = 1;

        static int _nextBandId = -1;

        public static BBId NewBrickId()
        {
            // Post-increment: the first brick gets 1 and the next gets 2.
            return new BBId() { Id = _nextBrickId ++ };
        }

        public static BBId NewBandId()
        {
            return new BBId() { Id = _nextBandId--};
        }

        public int Id { get; private set; }

        public bool IsBrick { get { return Id > 0; } }

        public bool IsBand { get { return Id < 0; } }
        
        public bool IsZero { get { return Id == 0; } }

        /// <summary>
        /// Returns a (band index, brick index) pair, or null if nothing is found. For a band ID the
        /// brick index is -1.
        /// </summary>
        public Tuple<int,int> FindBrickIndices(C1FlexReportDesigner owner)
        {
            int bandIdx, brickIdx;

            if (!FindBandBrick(owner, out bandIdx, out brickIdx))
                return null;

            return Tuple.Create(bandIdx, brickIdx);
        }

        /// <summary>
        /// Searches the given C1FlexReportDesigner for a band or brick with 
        /// the given ID.
        /// </summary>
        /// <param name="owner">
        /// The C1FlexReportDesigner to search.
        /// </param>
        /// <param name="bandIdx">
        /// Will receive the band index.
        /// </param>
        /// <param name="brickIdx">
        /// Will receive the brick index if desired object is a brick.
        /// Otherwise, if desired object is a band it'll receive -1.
        /// </param>
        /// <returns>
        /// True if a band or brick with didered ID was found. False otherwise.
        /// </returns>
        public bool FindBandBrick(C1FlexReportDesigner owner, out int bandIdx, out int brickIdx)
        {
            // Linear search over all bands and, for brick IDs, all of their bricks.
            var bands = owner.Bands;

            if (IsZero)
            {
                // no valid ID given, definitely no band/brick found (invalid ID is always assigned to -1 band and -1 brick)
                bandIdx = brickIdx = -1;
                return false;
            }
            else if (IsBand)
            {
                // look for band with dersired ID
                for (int b = 0; b < bands.Count; b ++)
                {
                    // Uses the overloaded ==, which compares Id only.
                    if (bands[b].Id == this)
                    {
                        // found! brickIdx should be -1
                        bandIdx = b;
                        brickIdx = -1;
                        return true;
                    }
                }
            }
            else
            {
                // look for brick (items with positive IDs are bricks) with dersired ID
                for (int b = 0; b < bands.Count; b ++)
                {
                    var band = bands[b];

                    for (int k = 0; k < band.Bricks.Count; k ++)
                    {
                        if (band.Bricks[k].Id == this)
                        {
                            // found!
                            bandIdx = b;
                            brickIdx = k;
                            return true;
                        }
                    }
                }
            }

            // not found :(
            bandIdx = brickIdx = -1;
            return false;
        }

        /// <summary>
        /// Resolves this BBId onto a Band in owner.
        /// </summary>
        /// <param name="owner">The C1FlexReportDesigner to search Bands in.</param>
        /// <returns>A Band or null.</returns>
        public Band FindBand(C1FlexReportDesigner owner)
        {
            // get 1st index if present
            int bandIdx, brickIdx;
            // A non-negative brick index means the ID belongs to a brick, so a brick ID yields
            // null here.
            if (!FindBandBrick(owner, out bandIdx, out brickIdx) || brickIdx >= 0)
                return null;

            // resolve it
            return owner.Bands[bandIdx];
        }

        /// <summary>
        /// Resolves this BBId onto a Brick in owner.
        /// </summary>
        /// <param name="owner">The C1FlexReportDesigner to search Bricks in.</param>
        /// <returns>A Brick or null.</returns>
        public Brick FindBrick(C1FlexReportDesigner owner)
        {
            // get 1st index if present
            int bandIdx, brickIdx;
            // A band ID gives brickIdx -1, so it yields null here.
            if (!FindBandBrick(owner, out bandIdx, out brickIdx) || brickIdx < 0)
                return null;

            // resolve it
            return owner.Bands[bandIdx].Bricks[brickIdx];
        }

        /// <summary>
        /// Finds a Band containing a thing identified by this BBId.
        /// </summary>
        /// <param name="owner">C1FlexReportDesigner to search in.</param>
        /// <returns>A Band or null.</returns>
        public Band FindContainingBand(C1FlexReportDesigner owner)
        {
            // get 1st index if present
            int bandIdx, brickIdx;
            // A brick ID resolves to its band, and a band ID resolves to the band itself.
            if (!FindBandBrick(owner, out bandIdx, out brickIdx))
                return null;

            // resolve it
            return owner.Bands[bandIdx];
        }

        /// <summary>
        /// Reverse lookup. An out-of-range band index gives Zero. An out-of-range brick index, such
        /// as -1, gives the band's own ID. For example, (2, -1) returns band 2's ID.
        /// </summary>
        public static BBId FromBandBrick(C1FlexReportDesigner owner, int bandIdx, int brickIdx)
        {
            var bands = owner.Bands;

            if (bandIdx < 0 || bandIdx >= bands.Count)
                return Zero;

            var band = bands[bandIdx];

            if (brickIdx < 0 || brickIdx >= band.Bricks.Count)
                return band.Id;
            
            return band.Bricks[brickIdx].Id;
        }

        /// <summary>
        /// Equality depends only on Id. A boxed BBId compares equal, and any other type does not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is BBId)
                return ((BBId)obj).Id == Id;
            
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(BBId bbid1, BBId bbid2)
        {
            return bbid1.Id == bbid2.Id;
        }

        public static bool operator !=(BBId bbid1, BBId bbid2)
        {
            return bbid1.Id != bbid2.Id;
        }
    }

    /// <summary>
    /// Result of a mouse hit test. The cleared state is Area None, both indices -1, Id Zero and no
    /// points.
    /// </summary>
    class HitTestInfo
    {
        public HitTestInfo()
        {
            Clear();
        }

        public HitTestInfo(HitTestArea area, int bandIdx, int brickIdx, BBId id, C1.Util.DX.Point2F? pointInCaption, C1.Util.DX.Point2F? pointInBody)
        {
            this.Area = area;
            this.BandIdx = bandIdx;
            this.BrickIdx = brickIdx;
            this.Id = id;
            this.PointInCaption = pointInCaption;
            this.PointInBody = pointInBody;
        }

        public HitTestArea Area { get; private set; }

        /// <summary>
        /// Gets the index of a band a point falls inside or -1 if hit test doesn't fall inside any band.
        /// </summary>
        public int BandIdx { get; private set; }

        /// <summary>
        /// Gets the index of a brick a point falls inside or -1 if hit test doesn't fall inside any brick.
        /// </summary>
        public int BrickIdx { get; private set; }

        /// <summary>
        /// Gets the ID of a brick or band a point falls inside or zero if the point doesn't fall inside any band or brick.
        /// </summary>
        public BBId Id { get; private set; }
        
        /// <summary>
        /// Gets the hit point in band's caption coordinates, or null if there is none.
        /// </summary>
        public C1.Util.DX.Point2F? PointInCaption { get; private set; }

        /// <summary>
        /// Gets the hit point in band body coordinates, or null if there is none.
        /// </summary>
        public C1.Util.DX.Point2F? PointInBody { get; private set; }

        public void Clear()
        {
            Area = HitTestArea.None;
            BandIdx = BrickIdx = -1;
            Id = BBId.Zero;
            PointInCaption = null;
            PointInBody = null;
        }

        public HitTestInfo Clone()
        {
            // Point2F? is a value type, so the clone's points are independent copies.
            return new HitTestInfo(Area, BandIdx, BrickIdx, Id, PointInCaption, PointInBody);
        }

        public void SetBrick(int brickIdx, BBId brickId)
        {
            BrickIdx = brickIdx;
            Id = brickId;
        }

        /// <summary>
        /// The object casts test for null by reference, which keeps these operators from calling
        /// themselves.
        /// </summary>
        public static bool operator ==(HitTestInfo hti1, HitTestInfo hti2)
        {
            if ((object)hti1 == null)
                return (object)hti2 == null;

            return hti1.Equals(hti2);
        }

        public static bool operator !=(HitTestInfo hti1, HitTestInfo hti2)
        {
            if ((object)hti1 == null)
                return (object)hti2 != null;

            return !hti1.Equals(hti2);
        }

        /// <summary>
        /// Id is left out of both Equals and GetHashCode, so the two stay consistent with each
        /// other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = (HitTestInfo)obj;

            if ((object)other == null)
                return false;

            if (Area != other.Area)
                return false;
            if (BandIdx != other.BandIdx)
                return false;
            if (BrickIdx != other.BrickIdx)
                return false;
            if (PointInCaption != other.PointInCaption)
                return false;
            if (PointInBody != other.PointInBody)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null Point2F? hashes to 0. XOR keeps the result inside int without overflow.
                return (Area.GetHashCode()) ^ (BandIdx.GetHashCode()) ^ (BrickIdx.GetHashCode()) ^ (PointInCaption.GetHashCode()) ^ (PointInBody.GetHashCode());
            }
        }
    }
}
