/*
 * Extension helpers used by the endpoint handlers: GetSizer turns a request instance into a
 * C1Sizer, and GetBands converts a grid band collection into protocol Band records that can be
 * sent back.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using System.Collections.Generic;

namespace C1.Win.Sizer.Design.Server.Util
{
    internal static class Ex
    {
        internal static C1.Win.Design.Protocol.Endpoints.Sizer.Band[] GetBands(this BandCollection collection)
        {
            // A null collection yields null, while an empty collection yields an empty array.
            if (collection == null)
            {
                return null;
            }
            var result = new List<C1.Win.Design.Protocol.Endpoints.Sizer.Band>();
            // The protocol Band is written out in full to tell it apart from the Band type
            // enumerated here. Each band maps to one new record in collection order, and only
            // IsFixedSize, IsSplitter and Size are copied.
            foreach (Band band in collection)
            {
                result.Add(new C1.Win.Design.Protocol.Endpoints.Sizer.Band()
                {
                    IsFixedSize = band.IsFixedSize,
                    IsSplitter = band.IsSplitter,
                    Size = band.Size,
                });
            }
            return result.ToArray();
        }

        /// <summary>
        /// Accepts the sizer itself, or a SizerActionList whose Sizer is used. Any other instance,
        /// including null, yields null, which every editing handler checks before touching the
        /// designer.
        /// </summary>
        internal static C1Sizer GetSizer(this object instance)
        {
            var c = instance as C1Sizer;
            if (c == null)
            {
                if (instance is C1SizerDesigner.SizerActionList actionList)
                {
                    c = actionList.Sizer;
                }
            }
            return c;
        }
    }
}
