/*
 * A ScriptableObject asset that holds one BuildPlus Build, so scenes can reference its version and
 * release notes.
 */
using BuildPlus;
using UnityEngine;

public class BuildPlusSO : ScriptableObject
{
    public Build build;
}
