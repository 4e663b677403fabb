// Replacement for the anti-cheat toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes),
// written from their callers: values are kept scrambled in memory and convert to and from plain
// ones; ObscuredPrefs stores through PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
    public struct ObscuredInt {
        private uint _hiddenValue;

        // Bits rotated by 11 places, so a default (unset) value still reads 0.
        public static implicit operator ObscuredInt(int value) {
            return new ObscuredInt { _hiddenValue = System.Numerics.BitOperations.RotateLeft((uint)value, 11) };
        }

        public static implicit operator int(ObscuredInt value) {
            return (int)System.Numerics.BitOperations.RotateRight(value._hiddenValue, 11);
        }
    }

    public struct ObscuredBool {
        private const int MASK = 0x5E;
        private int _hiddenValue;

        public static implicit operator ObscuredBool(bool value) {
            return new ObscuredBool { _hiddenValue = value ? MASK : 0 };
        }

        public static implicit operator bool(ObscuredBool value) {
            return value._hiddenValue == MASK;
        }
    }

    public static class ObscuredPrefs {
        public static bool HasKey(string key) {
            return PlayerPrefs.HasKey(key);
        }

        public static void SetBool(string key, bool value) {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
