/*
 * Lists the kinds of node a JSON value can take, numbered from one.
 */
using System;
using UnityEngine;

namespace Umeng
{
	#region MiniJSON
	public enum JSONNodeType
	{
	    Array = 1,
	    Object = 2,
	    String = 3,
	    Number = 4,
	    NullValue = 5,
	    Boolean = 6,
	    None = 7
	}
	#endregion
}
