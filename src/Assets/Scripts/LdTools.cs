/*
 * Formats an integer for display using its plain ToString.
 */
using UnityEngine;

public class LdTools {
	public static string FormatNumber(int number) {
		return number.ToString();
	}
}
