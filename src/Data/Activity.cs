using System;
using System.Linq;

namespace Data
{
    /// <summary>
    /// One activity row: a session, a challenge or a sub-activity of a game, with its shots.
    /// </summary>
    [DataTable("Activity")]
    public class Activity : DataEntry
    {
        public enum ChallengesSubType
        {
            ClosestToPin,
            LongestDrive,
            TargetPractice
        }

        /// <summary>TypeId of a main activity per history tab (DatabaseManager.QueryType order); the game modes give
        /// their sub-activities the same ids (practice area 101, bag mapping and wedge matrix 103).</summary>
        public const int PracticeTypeId = 101;
        public const int ChallengeTypeId = 102;
        public const int GameImprovementTypeId = 103;

        /// <summary>TypeId and SubTypeId of a game's main activity.</summary>
        private static readonly (CGameManager.GAME_RULES_TYPE game, int typeId, int subTypeId)[] _gameTypeIds =
        {
            (CGameManager.GAME_RULES_TYPE.Practice, PracticeTypeId, 200),
            (CGameManager.GAME_RULES_TYPE.ClosestToPin, ChallengeTypeId, (int)ChallengesSubType.ClosestToPin),
            (CGameManager.GAME_RULES_TYPE.LongDrive, ChallengeTypeId, (int)ChallengesSubType.LongestDrive),
            (CGameManager.GAME_RULES_TYPE.Bullseye, ChallengeTypeId, (int)ChallengesSubType.TargetPractice),
            (CGameManager.GAME_RULES_TYPE.SkillsAssessment, GameImprovementTypeId, 201),
            (CGameManager.GAME_RULES_TYPE.BagMapping, GameImprovementTypeId, 202),
            (CGameManager.GAME_RULES_TYPE.WedgeMatrix, GameImprovementTypeId, 203)
        };

        private Activity(int id) : base(id)
        {
        }

        /// <summary>The main activity of a sub-activity; null for a main activity.</summary>
        [DataColumn("parentId")]
        public Activity Parent { get; set; }
        [DataColumn("userId")]
        public string UserId { get; set; }
        [DataColumn("typeId")]
        public int TypeId { get; set; }
        [DataColumn("subTypeId")]
        public int SubTypeId { get; set; }
        [DataColumn("startTime")]
        public DateTime StartTime { get; set; }
        [DataColumn("endTime")]
        public DateTime EndTime { get; set; }
        [DataColumn("distanceToTarget")]
        public float DistanceToTarget { get; set; }
        [DataColumn("additionalData")]
        public string AdditionalData { get; set; }
        [DataColumn("isDirty")]
        public bool IsDirty { get; set; }

        /// <summary>The stored shots of this activity, oldest first (deleted ones too).</summary>
        public Shot[] Shots => DatabaseManager.GetShotsOfActivity(Id);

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

        /// <summary>Tags a main activity with its game; a range session started without a chosen game is practice.</summary>
        internal void SetGameRulesType(CGameManager.GAME_RULES_TYPE gameRulesType)
        {
            var ids = _gameTypeIds.FirstOrDefault(e => e.game == gameRulesType);
            if (ids.typeId == 0)
                ids = _gameTypeIds[0];
            TypeId = ids.typeId;
            SubTypeId = ids.subTypeId;
        }

        internal static CGameManager.GAME_RULES_TYPE GetGameRulesType(int typeId, int subTypeId)
        {
            return _gameTypeIds.FirstOrDefault(e => e.typeId == typeId && e.subTypeId == subTypeId).game;
        }
    }
}
