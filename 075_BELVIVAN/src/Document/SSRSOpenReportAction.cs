using System;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Defines an action that opens a Reporting Services report when the user clicks the 
    /// report element associated with this action.
    /// </summary>
    public class SSRSOpenReportAction : C1DocumentAction
    {
        private SSRSReportLocationBase _location;

        /// <summary>
        /// Parameterless constructor for the serializer; the location stays null until the "L"
        /// property is read.
        /// </summary>
        internal SSRSOpenReportAction() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSOpenReportAction"/> class
        /// with a specified report location.
        /// </summary>
        /// <param name="location">
        /// A <see cref="SSRSReportLocationBase"/> that defines the location of the target report.
        /// </param>
        public SSRSOpenReportAction(SSRSReportLocationBase location)
        {
            _location = location;
        }

        internal override Serialization.IC1PropsTable GetPropsTable() => s_PropsTable;

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<SSRSOpenReportAction>
        {
            private const string c_Location = "L";

            public PropsTable() :
                base()
            {
                // A null location is never written, so on load the field keeps its default null
                // and the round trip holds.
                RegisterProp(c_Location, (w, o) => {
                    if(o._location != null) w.WriteObject(c_Location, o._location, false, true);
                }, (r, o) => {
                    // The reader lambda runs only when "L" is present, and the cast fails if the
                    // stored object is not a report location.
                    o._location = (SSRSReportLocationBase)r.ReadObject(null, null);
                });
            }

        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            SSRSOpenReportAction x = obj as SSRSOpenReportAction;
            if (x == null) return false;

            // object.Equals treats two null locations as equal, so two actions without a target
            // compare equal and both hash to 0.
            return object.Equals(_location, x._location);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash follows the location alone, matching Equals, so the location type must keep
            // its own Equals and GetHashCode consistent.
            if(_location != null) return _location.GetHashCode();

            return 0;
        }

        /// <summary>
        /// Gets a <see cref="SSRSReportLocationBase"/> object that contains information
        /// about the location of the target report.
        /// </summary>
        public SSRSReportLocationBase Location
        {
            get
            {
                return _location;
            }
        }
    }
}
