/*
 * A serializable ingredient record: an id, a name and an icon, plus its Game.Ingredient prefab.
 */
using System;
using UnityEngine;

namespace Model
{
    [Serializable]
    public struct Ingredient
    {
        public string id;
        public Game.Ingredient prefab;
        public string name;
        public Sprite icon;
    }
}
