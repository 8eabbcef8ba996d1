/*
 * Static class whose CreateInstance method has an empty body, so calling it does nothing.
 */
using UnityEngine;

public static class AspectController {


	public static void CreateInstance() {}



}
