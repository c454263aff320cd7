/*
 * Asset holding popup texts, plus helpers that return a copy of those texts with placeholder
 * symbols replaced.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyGame/Confirm PopUp Data")]
public class ConfirmPopUpData : ScriptableObject
{
    [SerializeField]
    Data _data;

    public Data data
    {
        get => _data;
    }

    [System.Serializable]
    public struct Data
    {
        public string title;
        public string message;
        public string positiveBtnTitle;
        public string negativeBtnTitle;
    }

    public struct SymbolAndString
    {
        public string symbol;
        public string actualValue;
    }

    public static Data GetModified(ConfirmPopUpData confirmPopUpData, params SymbolAndString[] symbolAndStrings)
    {
        return GetModified(confirmPopUpData.data, symbolAndStrings);
    }

    /// <summary>
    /// Data is a struct, so the edits below touch only this copy and the asset keeps its text; a
    /// null array returns it unchanged.
    /// </summary>
    public static Data GetModified(Data data, SymbolAndString[] symbolAndStrings)
    {
        if (symbolAndStrings != null)
        {
            foreach (var symbolAndString in symbolAndStrings)
            {
                // Only title and message are substituted; button titles stay as stored. E.g. title
                // "Level {n}" with symbol "{n}" and value "3" becomes "Level 3".
                data.title = data.title.Replace(symbolAndString.symbol, symbolAndString.actualValue);
                data.message = data.message.Replace(symbolAndString.symbol, symbolAndString.actualValue);
            }
        }

        return data;
    }
}
