using System;
using UnityEngine;

/// <summary>
/// The bag-mapping results: the club list, each club's card, averages and the gaps between clubs.
/// </summary>
public class BagMappingResultsView : MonoBehaviour
{
    public static BagMappingResultsView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(IBagMappingGameType gameType)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(BagMappingGameData gameData)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Show(bool show)
    {
        throw new NotImplementedException("[improve]");
    }

    public void DestroyView()
    {
        throw new NotImplementedException("[improve]");
    }
}
