/*
 * An asset that stores the serialized drink list. It hands the list out only as an IDrink
 * sequence, so callers can loop over it but cannot change it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Model
{
    [CreateAssetMenu]
    public class Drinks: ScriptableObject, IEnumerable<IDrink>
    {
	    [SerializeField]
	    private List<Drink> _drinks;
	    public IEnumerator<IDrink> GetEnumerator()
	    {
		    return _drinks.Select(drink => (IDrink)drink).GetEnumerator();
	    }
	    IEnumerator IEnumerable.GetEnumerator()
	    {
		    return GetEnumerator();
	    }
    }
}
