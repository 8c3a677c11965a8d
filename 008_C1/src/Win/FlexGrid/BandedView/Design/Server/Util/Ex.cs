/*
 * Extension helpers that turn protocol objects into banded views or bands and build the editor's
 * column list. Columns come first from leaf bands, found by mutual recursion between the two
 * ToGridColumns overloads. Grid columns are then added if no band already uses their names.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;

namespace C1.Win.FlexGrid.BandedView.Design.Server.Util
{
    internal static class Ex
    {
        internal static C1FlexGridBandedView ToBandedView(this object instance)
        {
            // An action list counts as its view, so handlers accept either object; anything else
            // gives null.
            return (instance as C1FlexGridBandedView) ?? (instance as Designers.C1FlexGridBandedViewDesignerActionList)?.View;
        }


        internal static IBand ToBand(this object instance) {
            return instance as IBand;
        }

        /// <summary>
        /// FlexGrid 컬럼
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        internal static GridColumn[] GetGridColumns(this C1FlexGridBandedView view)
        {
            if (view == null) return new GridColumn[]{};

            // 밴드
            Dictionary<string, GridColumn> columns = view.Bands.ToGridColumns();

            // FlexGrid
            var cols = view.FlexGrid?.Cols;
            if(cols != null && cols.Count > 0)
            {
                foreach(C1.Win.FlexGrid.Column col in cols)
                {
                    // Band columns take precedence: a grid column is added only if no leaf band
                    // has its name. For example, leaves x, y, z and grid columns x, w give x, y, z
                    // with IsBand true and w with IsBand false.
                    if (!columns.ContainsKey(col.Name))
                    {
                        columns.Add(col.Name, new GridColumn { Name = col.Name, Caption = col.Caption, IsBand = false });
                    }
                }
            }

            return columns.Values.ToArray();
        }

        internal static Dictionary<string, GridColumn> ToGridColumns(this IBandCollection bands)
        {
            Dictionary<string, GridColumn> ret = new Dictionary<string, GridColumn>();
            if (bands == null) return ret;

            foreach(IBand band in bands)
            {
                foreach(var pair in ToGridColumns(band))
                {
                    // Leaf names must be unique across all bands, since Add throws
                    // ArgumentException on a repeated key.
                    ret.Add(pair.Key, pair.Value);
                }
            }
            return ret;
        }

        internal static Dictionary<string, GridColumn> ToGridColumns(this IBand band)
        {
            Dictionary<string, GridColumn> ret = new Dictionary<string, GridColumn>();
            if (band == null) return ret;

            if(band.Children.Count == 0)
            {
                // Only a band without children becomes a column; a band with children contributes
                // its descendants' leaves instead.
                ret.Add(band.Name, new GridColumn { Name = band.Name, Caption = band.Caption, IsBand = true });
            }
            else {
                ret = band.Children.ToGridColumns();
            }

            return ret;
        }
    }
}
