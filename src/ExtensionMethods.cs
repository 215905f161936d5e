/*
 * Static extension helpers for the project: linear remapping of floats, stripping rotation axes
 * from quaternions, resetting a RectTransform, clearing a directory, logging a missing type,
 * cleaning file and path names, building relative paths and turning a month number into a name.
 * Each method stands alone and keeps no state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Maps value linearly from [from1, to1] to [from2, to2] without clamping: Remap(5, 0, 10, 0,
    /// 1) gives 0.5 and Remap(15, 0, 10, 0, 1) gives 1.5. Equal from1 and to1 divide by zero, which
    /// gives infinity or NaN.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// Rebuilds the rotation from its Euler y angle alone, keeping the heading and dropping pitch
    /// and roll.
    /// </summary>
    public static Quaternion OnlyEulerY(this Quaternion quat)
    {
        return Quaternion.Euler(0, quat.eulerAngles.y, 0);
    }

    public static Quaternion OnlyEulerX(this Quaternion quat)
    {
        return Quaternion.Euler(quat.eulerAngles.x, 0, 0);
    }

    public static Quaternion WithoutEulerZ(this Quaternion quat)
    {
        return Quaternion.Euler(quat.eulerAngles.x, quat.eulerAngles.y, 0);
    }

    /// <summary>
    /// Sets the scale to one and the position, size delta and anchored position to zero, so with
    /// anchors stretched to the parent's edges the rect fills its parent.
    /// </summary>
    public static void MagicalReset(this RectTransform rTransform)
    {
        rTransform.transform.localScale = Vector3.one;
        rTransform.transform.localPosition = Vector3.zero;
        rTransform.sizeDelta = Vector2.zero;
        rTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Deletes every file and, recursively, every subdirectory, but leaves the directory itself in
    /// place.
    /// </summary>
    public static void Empty(this DirectoryInfo directory)
    {
        foreach (FileInfo file in directory.GetFiles()) file.Delete();
        foreach (DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);
    }

    /// <summary>
    /// Logs an error naming the missing type and, when origin is given, the type that needs it.
    /// </summary>
    public static void NotFoundError(this Type notFound, Type origin = null)
    {
        Debug.LogError(notFound.FullName + " nicht gefunden. " + (origin != null ? "Wird benötigt für " + origin.FullName : string.Empty));
    }

    /// <summary>
    /// Removes, rather than replaces, each character that Path reports as invalid; that set depends
    /// on the platform.
    /// </summary>
    public static string RemoveIllegalFileNameChars(this string str)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        return new string(str.Where(x => !invalidChars.Contains(x)).ToArray());
    }

    public static string RemoveIllegalPathNameChars(this string str)
    {
        char[] invalidChars = Path.GetInvalidPathChars();
        return new string(str.Where(x => !invalidChars.Contains(x)).ToArray());
    }

	/// <summary>
	/// Both arguments must be absolute paths or URIs, or the Uri constructor throws
	/// UriFormatException. The result uses forward slashes and URI escaping, and the reference
	/// counts as a directory only with a trailing slash: C:/a/b/c.txt against C:/a/ gives b/c.txt,
	/// and against C:/a gives a/b/c.txt.
	/// </summary>
	public static string MakeRelative(this string filePath, string referencePath)
	{
		var fileUri = new Uri(filePath);
		var referenceUri = new Uri(referencePath);
		return referenceUri.MakeRelativeUri(fileUri).ToString();
	}

    /// <summary>
    /// Returns the month name for 1 to 12; any other number falls back to the name for 1.
    /// </summary>
    public static string IntToMonth(this int month)
    {
        switch (month)
        {
            case 1:
                return "Januar";
            case 2:
                return "Februar";
            case 3:
                return "März";
            case 4:
                return "April";
            case 5:
                return "Mai";
            case 6:
                return "Juni";
            case 7:
                return "Juli";
            case 8:
                return "August";
            case 9:
                return "September";
            case 10:
                return "Oktober";
            case 11:
                return "November";
            case 12:
                return "Dezember";
            default:
                return "Januar";
        }
    }
}
