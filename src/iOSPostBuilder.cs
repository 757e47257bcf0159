/*
 * Copies files for build post-processing: a recursive directory copy and a single-file copy, both
 * overwriting existing targets.
 */
using System.IO;
using UnityEditor.iOS.Xcode;

public class iOSPostBuilder
{
    internal static void CopyAndReplaceDirectory(string srcPath, string dstPath)
    {
        if (!Directory.Exists(dstPath))
            Directory.CreateDirectory(dstPath);

        // Files at each level are copied with overwrite. Then each subdirectory recurses into a
        // same-named folder under the destination, which is created if absent.
        foreach (var file in Directory.GetFiles(srcPath))
            File.Copy(file, Path.Combine(dstPath, Path.GetFileName(file)), true);

        foreach (var dir in Directory.GetDirectories(srcPath))
            CopyAndReplaceDirectory(dir, Path.Combine(dstPath, Path.GetFileName(dir)));
    }

    internal static void CopyAndReplaceFile(string srcFile, string dstFile)
    {
        File.Copy(srcFile, dstFile, true);
    }
}
