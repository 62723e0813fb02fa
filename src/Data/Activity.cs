using System;

namespace Data
{
    /// <summary>
    /// One activity row: a session, a challenge or a sub-activity of a game, with its shots.
    /// </summary>
    public class Activity : DataEntry
    {
        public enum ChallengesSubType
        {
            ClosestToPin,
            LongestDrive,
            TargetPractice
        }

        private Activity(int id) : base(id)
        {
        }

        public int TypeId { get; set; }
        public int SubTypeId { get; set; }
        public float DistanceToTarget { get; set; }
        public string AdditionalData { get; set; }
        public bool IsDirty { get; set; }
        public Shot[] Shots { get; set; }

        public static ChallengesSubType GetChallengesSubTypeForGameRulesType(CGameManager.GAME_RULES_TYPE gameRulesType)
        {
            switch (gameRulesType)
            {
                case CGameManager.GAME_RULES_TYPE.ClosestToPin:
                    return ChallengesSubType.ClosestToPin;
                case CGameManager.GAME_RULES_TYPE.LongDrive:
                    return ChallengesSubType.LongestDrive;
                case CGameManager.GAME_RULES_TYPE.Bullseye:
                    return ChallengesSubType.TargetPractice;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gameRulesType), gameRulesType, "not a challenge");
            }
        }
    }
}
