/*
 * One stored shot, mapped property by property onto the Shot table. DatabaseManager reads the
 * DataTable and DataColumn attributes to create the table and to read and write each property
 * under its column name. A property without DataColumn is not stored. The constructor is private,
 * so shots are obtained through DataEntry.GetInstance<Shot>(id), as DatabaseManager does.
 */
using System;

namespace Data
{
    /// <summary>
    /// One shot row of an activity.
    /// </summary>
    [DataTable("Shot")]
    public class Shot : DataEntry
    {
        private Shot(int id) : base(id)
        {
        }

        /// <summary>
        /// Stored as the activity's id, because ToDb writes a DataEntry as its Id. On load it comes
        /// back as the Activity instance for that id.
        /// </summary>
        [DataColumn("activityId")]
        public Activity Activity { get; set; }
        /// <summary>
        /// Stored as DateTime ticks in an INTEGER column and read back with DateTimeKind.Local.
        /// </summary>
        [DataColumn("shotDate")]
        public DateTime ShotDate { get; set; }
        [DataColumn("clubType")]
        public string ClubType { get; set; }
        [DataColumn("clubName")]
        public string ClubName { get; set; }
        [DataColumn("dexterity")]
        public string Dexterity { get; set; }
        [DataColumn("unitOfMeasure")]
        public string UnitOfMeasure { get; set; }
        [DataColumn("holeNumber")]
        public int HoleNumber { get; set; }
        /// <summary>
        /// Booleans are stored as 1 or 0; any nonzero value reads back as true.
        /// </summary>
        [DataColumn("isFavorite")]
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Rows with isDeleted = 1 are left out of the history, sub-activity and score queries, but
        /// GetShotsOfActivity still returns them.
        /// </summary>
        [DataColumn("isDeleted")]
        public bool IsDeleted { get; set; }
        [DataColumn("isDirty")]
        public bool IsDirty { get; set; }
        /// <summary>
        /// The wedge-matrix history uses this as the swing a shot is filed under: the point
        /// advances its CurrentSwing until the swing's int value reaches this number.
        /// </summary>
        [DataColumn("swingLength")]
        public int SwingLength { get; set; }
        /// <summary>The challenge score of the shot; null while the shot has none.</summary>
        [DataColumn("score")]
        public float? Score { get; set; }
        [DataColumn("challengeScoreDetail")]
        public int ChallengeScoreDetail { get; set; }

        /// <summary>
        /// Float properties get REAL columns, while ints, bools, dates and entry references get
        /// INTEGER.
        /// </summary>
        [DataColumn("ballSpeed")]
        public float BallSpeed { get; set; }
        [DataColumn("verticalLaunchAngle")]
        public float VerticalLaunchAngle { get; set; }
        [DataColumn("horizontalLaunchAngle")]
        public float HorizontalLaunchAngle { get; set; }
        [DataColumn("descentAngle")]
        public float DescentAngle { get; set; }
        [DataColumn("backSpin")]
        public float BackSpin { get; set; }
        [DataColumn("sideSpin")]
        public float SideSpin { get; set; }
        [DataColumn("carryDistance")]
        public float CarryDistance { get; set; }
        [DataColumn("rollDistance")]
        public float RollDistance { get; set; }
        /// <summary>
        /// TotalDistance is an int, unlike CarryDistance and RollDistance, so its column is
        /// INTEGER.
        /// </summary>
        [DataColumn("totalDistance")]
        public int TotalDistance { get; set; }
        [DataColumn("offline")]
        public float Offline { get; set; }
        [DataColumn("altitude")]
        public float Altitude { get; set; }
        [DataColumn("flightTime")]
        public float FlightTime { get; set; }
        [DataColumn("smashFactor")]
        public float SmashFactor { get; set; }

        [DataColumn("clubHeadSpeed")]
        public float ClubHeadSpeed { get; set; }
        [DataColumn("angleOfAttack")]
        public float AngleOfAttack { get; set; }
        [DataColumn("dynamicLoft")]
        public float DynamicLoft { get; set; }
        [DataColumn("faceAngle")]
        public float FaceAngle { get; set; }
        [DataColumn("swingPath")]
        public float SwingPath { get; set; }

        [DataColumn("gameXStart")]
        public float GameXStart { get; set; }
        [DataColumn("gameYStart")]
        public float GameYStart { get; set; }
        [DataColumn("carryPosX")]
        public float CarryPosX { get; set; }
        [DataColumn("carryPosY")]
        public float CarryPosY { get; set; }
        /// <summary>
        /// The bag-mapping history builds each shot's total and carry landing points from these
        /// pairs as Vector2 (X, Y).
        /// </summary>
        [DataColumn("totalPosX")]
        public float TotalPosX { get; set; }
        [DataColumn("totalPosY")]
        public float TotalPosY { get; set; }
        [DataColumn("courseConditionId")]
        public int CourseConditionId { get; set; }
        /// <summary>
        /// String properties get TEXT columns, and null is stored as NULL.
        /// </summary>
        [DataColumn("weatherData")]
        public string WeatherData { get; set; }

        [DataColumn("remoteId3p")]
        public string RemoteId3p { get; set; }
        [DataColumn("partnerId3p")]
        public string PartnerId3p { get; set; }
        /// <summary>
        /// Nullable floats are stored as REAL and may be NULL. On load, a NULL column is skipped,
        /// so the property keeps whatever the instance already held.
        /// </summary>
        [DataColumn("clubHeadSpeed3p")]
        public float? ClubHeadSpeed3p { get; set; }
        [DataColumn("attackAngle3p")]
        public float? AttackAngle3p { get; set; }
        [DataColumn("dynamicLoft3p")]
        public float? DynamicLoft3p { get; set; }
        [DataColumn("swingPath3p")]
        public float? SwingPath3p { get; set; }
        [DataColumn("faceAngle3p")]
        public float? FaceAngle3p { get; set; }
    }
}
