/*
 * Holds one row of the ClubData3p table: a Shot, a partner id and five float club measurements,
 * each exposed as a property whose DataColumn attribute names its column, with plain backing
 * fields and no validation.
 */
using System.Diagnostics;

namespace Data
{
    [DataTable("ClubData3p")]
    public class ClubData3p : DataEntry
    {
        #region Fields
        Shot _shot;
        /// <summary>
        /// Never hides the double-underscore backing fields from debugger views so only the
        /// properties show, while _shot, lacking the attribute, stays visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int __partnerId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float __clubHeadSpeed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float __angleToFace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float __angleOfAttack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float __swingPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float __dynamicLoft;
        #endregion

        /// <summary>
        /// Private, so code outside this class cannot call it directly; the id goes to the
        /// DataEntry base.
        /// </summary>
        ClubData3p(int id) : base(id)
        {
        }

        public override int Id => base.Id;

        #region Properties
        /// <summary>
        /// Maps to the shotId column although the property holds a Shot object, not an int.
        /// </summary>
        [DataColumn("shotId")]
        public Shot Shot { get => _shot; set => _shot = value; }

        [DataColumn("partnerId")]
        public int PartnerId { get => __partnerId; set => __partnerId = value; }

        /// <summary>
        /// The attribute string, clubheadSpeed, sets the column name, not the differently cased
        /// property name.
        /// </summary>
        [DataColumn("clubheadSpeed")]
        public float ClubHeadSpeed { get => __clubHeadSpeed; set => __clubHeadSpeed = value; }

        [DataColumn("angleToFace")]
        public float AngleToFace { get => __angleToFace; set => __angleToFace = value; }

        [DataColumn("angleOfAttack")]
        public float AngleOfAttack { get => __angleOfAttack; set => __angleOfAttack = value; }

        [DataColumn("swingPath")]
        public float SwingPath { get => __swingPath; set => __swingPath = value; }

        [DataColumn("dynamicLoft")]
        public float DynamicLoft { get => __dynamicLoft; set => __dynamicLoft = value; }
        #endregion
    }
}
