/*
 * Static fields holding the build's version label, build time text and bundle identifier.
 */
using UnityEngine;

public class VersionInfo {
    public static string version = "0.0.10";
    public static string buildDate = "09/19 11:27";
    public static string bundleId = "com.britevik.blame";
}   
