/*
 * Holds a Text and a Tag string, both set to string.Empty so neither is null on a new instance.
 */
using UnityEngine;
public class OneLabel
{
	public string Text=string.Empty;
	public string Tag=string.Empty;
}
