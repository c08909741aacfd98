/*
 * Formats numbers with group separators, and builds Unity colours from 0–255 channel values with a
 * separate alpha.
 */
using UnityEngine;

public static class Utility{

	public static string numToWord(long num) {
        // "n0" adds the current culture's group separator and drops decimals; for example, 1234567
        // becomes "1,234,567" in an English culture.
        return string.Format("{0:n0}", num);
    }

    public static string numToWordFull(long num) {
        return string.Format("{0:n0}", num);
    }

    public static Color color(int r, int g, int b, float alpha) {
        // Only r, g and b are divided by 255, and alpha is used as given. For example, color(255,
        // 128, 0, 1) gives about (1, 0.502, 0, 1).
        return new Color(r / 255f, g / 255f, b / 255f, alpha);
    }
    public static Color color(float r, float g, float b, float alpha) {
        return new Color(r / 255f, g / 255f, b / 255f, alpha);
    }
}
