/*
 * Holds shared text constants for the UI, such as a seconds suffix, a separator and a
 * market-opening prompt.
 */
using UnityEngine;

public class Constant : MonoBehaviour
{
    public const string s = " s";
    public const string haicham = ":";

    public const string thanks = "Thank you";
    public const string chamthan = "!";
    public const string openmartket = "Open Market After : ";
}
