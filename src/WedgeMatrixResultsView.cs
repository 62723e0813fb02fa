using System;
using UnityEngine;

/// <summary>
/// The wedge-matrix results: the distance table and bars per wedge and swing, and the PDF export.
/// </summary>
public class WedgeMatrixResultsView : MonoBehaviour
{
    public static WedgeMatrixResultsView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(IWedgeMatrixGameType gameType)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(WedgeMatrixGameData gameData)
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
