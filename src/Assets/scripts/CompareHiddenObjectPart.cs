/*
 * Two IComparer sorters for non-generic collections. The first orders hidden-object parts by
 * Layer, then Name. The second orders hidden objects by Description with every "# " removed, then
 * Name. Both reverse the order when constructed with Descending true.
 */
using System;
using System.Collections;

using UnityEngine;

public class CompareHiddenObjectPart : IComparer
{
	public CompareHiddenObjectPart(bool Descending)
	{
        if (Descending == true)
        {
            sortOrderModifier = -1;
        }
        else
        {
            sortOrderModifier = 1;
        }
	}
 
    /// <summary>
    /// Every comparison result is multiplied by this: 1 keeps ascending order and -1 reverses it.
    /// The constructor body overwrites this initial value.
    /// </summary>
    private int sortOrderModifier = 1;
 
    public int Compare(System.Object x, System.Object y)
    {             
        int CompareResult = 0;

        CompareResult = ((HiddenObjectPart)x).Layer.CompareTo(((HiddenObjectPart)y).Layer);

        if (CompareResult == 0)
        {
            CompareResult = ((HiddenObjectPart)x).Name.CompareTo(((HiddenObjectPart)y).Name);
        }
        
        return CompareResult * sortOrderModifier;
    }
}

public class CompareCurrentHiddenObjects : IComparer
{
	public CompareCurrentHiddenObjects(bool Descending)
	{
        if (Descending == true)
        {
            sortOrderModifier = -1;
        }
        else
        {
            sortOrderModifier = 1;
        }
	}
 
    private int sortOrderModifier = 1;
 
    public int Compare(System.Object x, System.Object y)
    {             
        int CompareResult = 0;

        // Example: "# Keys" and "Keys" compare equal here, so Name decides their order.
        CompareResult = ((HiddenObject)x).Description.Replace("# ", string.Empty).CompareTo(((HiddenObject)y).Description.Replace("# ", string.Empty));

        if (CompareResult == 0)
        {
            CompareResult = ((HiddenObject)x).Name.CompareTo(((HiddenObject)y).Name);
        }
        
        return CompareResult * sortOrderModifier;
    }
}
