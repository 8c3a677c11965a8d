/*
 * A percentage convertor for the zoom snap distance, whose SmartConvertValue is overridden to
 * return 0.9999999.
 */
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Map zoom snap distance
	/// </summary>
	internal class ZoomSnapDistanceConvertor : PercentageConvertor
	{
		#region Private Filed
		public override double SmartConvertValue
		{
			get
			{
				return 0.9999999;
			}
		}

        public ZoomSnapDistanceConvertor()
        {
        }

        #endregion 
     }
}
