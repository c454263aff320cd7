/*
 * Describes a drink as read-only data. IDrink exposes the controller, id, name, icon and lock
 * flag. The serializable Drink struct backs each one with a private Inspector field. It has no
 * setters, so its values come only from serialized data.
 */
using System;
using UnityEngine;

namespace Model
{
    public interface IDrink
    {
        DrinkController Controller { get; }
        string Id { get; }
        bool Locked { get; }
        string Name { get; }
        Sprite Icon { get; }
    }
	
	/// <summary>
	/// Because this is a struct, it is copied on assignment and boxed when used through IDrink.
	/// </summary>
	[Serializable]
    public struct Drink: IDrink
    {
        [SerializeField]
        private string _id;
        public string Id
        {
            get { return _id; }
        }

        [SerializeField]
        private DrinkController _controller;
        public DrinkController Controller
        {
            get { return _controller; }
        }

        [SerializeField]
        private string _name;
        public string Name
        {
            get { return _name; }
        }
        
        [SerializeField]
        private Sprite _icon;
        public Sprite Icon
        {
            get { return _icon; }
        }

        [SerializeField]
        private bool _locked;
        public bool Locked
        {
            get { return _locked; }
        }
    }
}
