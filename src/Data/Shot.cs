using System;

namespace Data
{
    /// <summary>
    /// One shot row of an activity.
    /// </summary>
    public class Shot : DataEntry
    {
        private Shot(int id) : base(id)
        {
        }

        public Activity Activity { get; set; }
        public DateTime ShotDate { get; set; }
        public string ClubType { get; set; }
        public string ClubName { get; set; }
        public string Dexterity { get; set; }
        public string UnitOfMeasure { get; set; }
        public int HoleNumber { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDirty { get; set; }
        public int SwingLength { get; set; }
        public float Score { get; set; }
        public int ChallengeScoreDetail { get; set; }

        public float BallSpeed { get; set; }
        public float VerticalLaunchAngle { get; set; }
        public float HorizontalLaunchAngle { get; set; }
        public float DescentAngle { get; set; }
        public float BackSpin { get; set; }
        public float SideSpin { get; set; }
        public float CarryDistance { get; set; }
        public float RollDistance { get; set; }
        public int TotalDistance { get; set; }
        public float Offline { get; set; }
        public float Altitude { get; set; }
        public float FlightTime { get; set; }
        public float SmashFactor { get; set; }

        public float ClubHeadSpeed { get; set; }
        public float AngleOfAttack { get; set; }
        public float DynamicLoft { get; set; }
        public float FaceAngle { get; set; }
        public float SwingPath { get; set; }

        public float GameXStart { get; set; }
        public float GameYStart { get; set; }
        public float CarryPosX { get; set; }
        public float CarryPosY { get; set; }
        public float TotalPosX { get; set; }
        public float TotalPosY { get; set; }
        public int CourseConditionId { get; set; }
        public string WeatherData { get; set; }

        public string RemoteId3p { get; set; }
        public string PartnerId3p { get; set; }
        public float? ClubHeadSpeed3p { get; set; }
        public float? AttackAngle3p { get; set; }
        public float? DynamicLoft3p { get; set; }
        public float? SwingPath3p { get; set; }
        public float? FaceAngle3p { get; set; }
    }
}
