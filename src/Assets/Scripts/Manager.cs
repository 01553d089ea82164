/*
 * Turns an int flag into a bool: any nonzero value is true.
 */
using UnityEngine;

public class Manager : MonoBehaviour {

	public static bool ToBoolean(int n){
		return n != 0;
	}
}
