/*
 * Copies values between Shot records and TFlightData in both directions, mostly field by field.
 * Shot to flight data builds a new TFlightData. Flight data to Shot gets a Shot from
 * DataEntry.GetInstance by esnShotId and overwrites its fields. It also sets a few fields to fixed
 * values and computes the total distance.
 */
namespace Converters
{
	using Data;
	using UnityEngine;

	class ShotFlightDataConverter : Converter<Shot, TFlightData>
	{
		public ShotFlightDataConverter() : base() { }

		public override TFlightData Convert(Shot shot)
		{
			TFlightData flightData = new TFlightData();
			flightData.esnShotId = shot.Id;
			flightData.backSpin = shot.BackSpin;
			flightData.totalSpeedMPH = shot.BallSpeed;
			flightData.launchAngle = shot.VerticalLaunchAngle;
			flightData.horizontalAngle = shot.HorizontalLaunchAngle;
			// Both horizontalAngle and side get the horizontal launch angle. The reverse
			// conversion reads it back from side.
			flightData.side = shot.HorizontalLaunchAngle;
			flightData.descentAngle = shot.DescentAngle;
			flightData.sideSpin = shot.SideSpin;
			flightData.clubSpeed = shot.ClubHeadSpeed;
			flightData.carry = shot.CarryDistance;
			flightData.roll = shot.RollDistance;
			flightData.offline = shot.Offline;
			flightData.maxHeight = shot.Altitude;
			flightData.smashFactor = shot.SmashFactor;
			flightData.attackAngle = shot.AngleOfAttack;
			flightData.dynamicLoft = shot.DynamicLoft;
			flightData.faceAngle = shot.FaceAngle;
			flightData.swingPath = shot.SwingPath;
			flightData.travelTime = shot.FlightTime;

			flightData.clubTypeID = shot.ClubType;
			flightData.clubName = shot.ClubName;
			flightData.dateOfHit = shot.ShotDate;
			// Only "L" maps to true. "R", null or any other value give false.
			flightData.isLefty = shot.Dexterity == "L";
			flightData.carryPosX = shot.CarryPosX;
			flightData.carryPosY = shot.CarryPosY;
			flightData.totalPosX = shot.TotalPosX;
			flightData.totalPosY = shot.TotalPosY;
			flightData.courseConditionId = shot.CourseConditionId;

			flightData.remoteId3p = shot.RemoteId3p;
			flightData.partnerId3p = shot.PartnerId3p;
			flightData.clubHeadSpeed3p = shot.ClubHeadSpeed3p;
			flightData.attackAngle3p = shot.AttackAngle3p;
			flightData.dynamicLoft3p = shot.DynamicLoft3p;
			flightData.swingPath3p = shot.SwingPath3p;
			// faceToPath3p is filled from FaceAngle3p, and the reverse conversion writes it back
			// into FaceAngle3p, so that value survives a round trip.
			flightData.faceToPath3p = shot.FaceAngle3p;
			flightData.weatherDataJson = shot.WeatherData;
			flightData.swingLength = shot.SwingLength;

			return flightData;
		}

		public override Shot Convert(TFlightData flightData)
		{
			// The Shot comes from DataEntry.GetInstance keyed by the flight's esnShotId rather
			// than from a constructor call.
			Shot shot = DataEntry.GetInstance<Shot>(flightData.esnShotId);
			shot.BackSpin = flightData.backSpin;
			shot.BallSpeed = flightData.totalSpeedMPH;
			shot.VerticalLaunchAngle = flightData.launchAngle;
			shot.HorizontalLaunchAngle = flightData.side;
			shot.DescentAngle = flightData.descentAngle;
			shot.SideSpin = flightData.sideSpin;
			shot.HoleNumber = 0; //No information about it in data object
			// Every converted shot gets the unit code "I", whatever unit the source used.
			shot.UnitOfMeasure = "I";
			shot.ClubHeadSpeed = flightData.clubSpeed;
			shot.CarryDistance = flightData.carry;
			shot.RollDistance = flightData.roll;
			// Carry and roll are rounded separately and then added. For example carry 150.4 and
			// roll 10.4 give 150 + 10 = 160, while rounding the sum, 160.8, would give 161.
			shot.TotalDistance = Mathf.RoundToInt(flightData.carry) + Mathf.RoundToInt(flightData.roll);
			shot.Offline = flightData.offline;
			shot.Altitude = flightData.maxHeight;
			shot.SmashFactor = flightData.smashFactor;
			shot.AngleOfAttack = flightData.attackAngle;
			shot.DynamicLoft = flightData.dynamicLoft;
			shot.FaceAngle = flightData.faceAngle;
			shot.SwingPath = flightData.swingPath;
			shot.FlightTime = flightData.travelTime;
			// The favorite flag and the game start coordinates are reset to fixed defaults and are
			// not read from flightData.
			shot.IsFavorite = false;
			shot.ClubType = flightData.clubTypeID;
			shot.ClubName = flightData.clubName;
			shot.ShotDate = flightData.dateOfHit;
			// isLefty true gives "L" and false gives "R". A shot whose dexterity was neither comes
			// back as "R" after a round trip.
			shot.Dexterity = flightData.isLefty ? "L" : "R";
			shot.GameXStart = 0;
			shot.GameYStart = 0;
			shot.CarryPosX = flightData.carryPosX;
			shot.CarryPosY = flightData.carryPosY;
			shot.TotalPosX = flightData.totalPosX;
			shot.TotalPosY = flightData.totalPosY;
			shot.CourseConditionId = flightData.courseConditionId;

			shot.RemoteId3p = flightData.remoteId3p;
			shot.PartnerId3p = flightData.partnerId3p;
			shot.ClubHeadSpeed3p = flightData.clubHeadSpeed3p;
			shot.AttackAngle3p = flightData.attackAngle3p;
			shot.DynamicLoft3p = flightData.dynamicLoft3p;
			shot.SwingPath3p = flightData.swingPath3p;
			shot.FaceAngle3p = flightData.faceToPath3p;
			shot.WeatherData = flightData.weatherDataJson;
			shot.SwingLength = flightData.swingLength;

			return shot;
		}
	}
}
