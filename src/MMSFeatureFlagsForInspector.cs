/*
 * Mirrors a BitArray of feature flags as one public bool per bit, so the flags can be seen and
 * edited field by field. A static array, built once by reflection, lists the bool fields, and its
 * index is the bit number in both directions: SetBitArray copies bits into the fields, and
 * GetBitArray packs the fields into a new BitArray. Fields are sorted by MetadataToken because
 * GetFields itself promises no order. Since the mapping comes from field order alone, inserting,
 * removing or reordering a bool field shifts the bit of every field after it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

/// <summary>
/// The device's feature flags as one bool per flag, in bit order, for the debug panel.
/// </summary>
[Serializable]
public class MMSFeatureFlagsForInspector
{
    /// <summary>
    /// These are 112 bools, so they cover bits 0 to 111: Module_Practice is bit 0,
    /// Module_Challenges is bit 1, Settings_DeviceLeveling_AlignmentMode is bit 104 and the last
    /// field is bit 111. Any new public instance bool field, wherever it is placed, joins the
    /// mapping, while a field of another type is skipped.
    /// </summary>
    public bool Module_Practice, Module_Challenges, Module_CoursePlay, Module_GameImprovement, Module_Profile,
        Module_Menus, Module_Settings, Challenges_ClosestToPin, Challenges_LongDrive, Challenges_Targets,
        Challenges_HitTheCartGuy, Challenges_BreakingWindows, Challenges_Battleship, Menus_SessionHistory,
        Menus_NumericDisplay, Menus_Settings, Settings_CameraAngle_Dynamic, Settings_CameraAngle_FirstPerson,
        Settings_CameraAngle_DownRange, Settings_CameraAngle_FollowTheBall, Settings_CameraAngle_45Degree,
        Settings_Tracers_AllShots, Settings_Tracers_Last5, Settings_Tracers_SingleShot,
        Settings_GroundConditions_Normal, Settings_GroundConditions_Soft, Settings_GroundConditions_Firm,
        Settings_Environmental_Wind, Settings_Environmental_Humidity, Settings_Environmental_Altitude,
        Settings_GolferOrientation, Settings_SideSpinSideAxis, Profile_Main, Profile_History, Profile_About,
        Profile_Stats, Profile_SelviZo360Link, CoursePlay_WGT_CTTH_SingleCourse, CoursePlay_WGT_CTTH_AllCourses,
        CoursePlay_WGT_StrokePlay_AllCourses, CoursePlay_WGT_FeatureFlag1, CoursePlay_WGT_FeatureFlag2,
        CoursePlay_TruGolf_TeaserWare, CoursePlay_TruGolf_ConsumerSubscription,
        CoursePlay_TruGolf_CommercialSubscribtion, CoursePlay_TruGolf_Future, CoursePlay_TruGolf_StandardPack0,
        CoursePlay_TruGolf_CoursePack1, CoursePlay_TruGolf_CoursePack2, CoursePlay_TruGolf_CoursePack3,
        CoursePlay_TruGolf_CoursePack4, CoursePlay_TruGolf_CoursePack5, CoursePlay_TruGolf_CoursePack6,
        CoursePlay_TruGolf_CoursePack7, CoursePlay_TruGolf_CoursePack8, CoursePlay_TruGolf_CoursePack9_future,
        CoursePlay_TruGolf_CoursePack10_future, CoursePlay_TruGolf_CoursePack11_future,
        CoursePlay_TruGolf_CoursePack12_future, GameImprovement_FittingCenter, GameImprovement_SkyPro,
        CoursePlay_PerfectGolf_Driving_Range_and_Practice_Package, CoursePlay_PerfectGolf_Basic_Simulation_Package,
        CoursePlay_Perfect_Golf_Premium_Package, CoursePlay_Perfect_Golf_Commercial_Package,
        CoursePlay_ProTeeUnited_FullMembershipNoRestrictions, CoursePlay_ProTeeUnited_FutureFlag1,
        CoursePlay_ProTeeUnited_FutureFlag2, CoursePlay_ProTeeUnited_FutureFlag3,
        CoursePlay_ProTeeUnited_FutureFlag4, CoursePlay_TestAccount_FlagOn, CoursePlay_TestAccount_FlagOff,
        CoursePlay_TBD_1, CoursePlay_TBD_2, CoursePlay_TBD_3, Module_ClubCompare, Settings_Watch_Me,
        Settings_PracticeGreen, GameImprovement_SkillsAssessment, Settings_SkillsAssessmentExportEnabled,
        CoursePlay_CreativeGolf3D_Basic_One_Time_Fee, CoursePlay_CreativeGolf3D_Set1, CoursePlay_CreativeGolf3D_Set2,
        CoursePlay_CreativeGolf3D_Set3, CoursePlay_CreativeGolf3D_Set4, CoursePlay_CreativeGolf3D_Set5,
        CoursePlay_CreativeGolf3D_Set6, CoursePlay_CreativeGolf3D_Set7, CoursePlay_CreativeGolf3D_Set8,
        CoursePlay_CreativeGolf3D_Set9, CoursePlay_CreativeGolf3D_Set10, CoursePlay_CreativeGolf3D_Basic_Annual_Fee,
        FitnessGolf_Flag, V1_Interactive_Data_Integration, V1_Interactive_FutureFlag1, V1_Interactive_FutureFlag2,
        DalviRelFlag96, DalviRelFlag97, DalviRelFlag98, DalviRelFlag99, GameImprovement_BagMapping,
        Settings_DispersionCircles, Settings_CameraAngleOffset, Settings_Temperature,
        Settings_DeviceLeveling_AlignmentMode, DalviRelFlag105, DalviRelFlag106, DalviRelFlag107, DalviRelFlag108,
        DalviRelFlag109, DalviRelFlag110, DalviRelFlag111;

    // The flags in declaration order: the index of each is its bit.
    private static readonly FieldInfo[] Flags = typeof(MMSFeatureFlagsForInspector)
        .GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(bool))
        .OrderBy(f => f.MetadataToken).ToArray();

    /// <summary>
    /// Bits past the end of the array (or all, for none) are off.
    /// </summary>
    public void SetBitArray(BitArray flags)
    {
        // Every field is written, not only those whose bit is set, so a flag cleared in the input
        // is cleared here too. For example, a 100-bit array sets fields 0 to 99 from its bits and
        // forces the last 12 to false. In an array longer than 112, the bits past 111 are ignored.
        for (int i = 0; i < Flags.Length; i++)
            Flags[i].SetValue(this, flags != null && i < flags.Count && flags[i]);
    }

    /// <summary>
    /// Builds a fresh BitArray sized to the field count, which is always 112, whatever length was
    /// last passed to SetBitArray. A SetBitArray then GetBitArray round trip therefore drops bits
    /// past 111 and pads a short input with false.
    /// </summary>
    public BitArray GetBitArray()
    {
        var flags = new BitArray(Flags.Length);
        for (int i = 0; i < Flags.Length; i++)
            flags[i] = (bool)Flags[i].GetValue(this);
        return flags;
    }
}
