/*
 * Extension helpers that treat enum values as bit sets: they render or count a value's set bits,
 * expand a combined value into the declared members that share a bit with it, and test whether one
 * enum value contains every bit of another of the same type. The generic methods take any struct
 * and return null or -1 when it is not an enum.
 */
namespace BitEnumExtension
{
  public static class BitEnum
  {
    public static string GetEnumFlagString<T>(this T self) where T : struct
    {
      if (!self.GetType().IsEnum)
        return null;
      // Binary text has no leading zeros: 5 gives "101" and 0 gives "0".
      return System.Convert.ToString(System.Convert.ToInt32(self), 2);
    }

    public static int GetEnumFlagCount<T>(this T self) where T : struct
    {
      if (!self.GetType().IsEnum)
        return -1;
      // Counts set bits by deleting every '0' from the binary text: 5 becomes "101", then "11",
      // giving 2.
      return System.Convert.ToString(System.Convert.ToInt32(self), 2).Replace("0", string.Empty).Length;
    }

    public static T[] ToEnumArray_enum64<T>(this T self) where T : struct
    {
      if (!self.GetType().IsEnum)
        return null;
      long value_bits = System.Convert.ToInt64(self);
      // The array is sized for every declared member, then trimmed to the number of members that
      // match.
      int length = global::System.Enum.GetValues(typeof (T)).Length;
      T[] matches = new T[length];
      int match_count = 0;
      System.Array values = global::System.Enum.GetValues(typeof (T));
      int i = 0;
      for (int value_count = values.Length; i < value_count; ++i)
      {
        // A member matches when it shares any bit with the value, so a member of 3 matches a value
        // of 1, and a member of 0 never matches.
        if (((long) values.GetValue(i) & value_bits) != 0L)
        {
          matches[match_count] = (T) values.GetValue(i);
          ++match_count;
        }
      }
      System.Array.Resize(ref matches, match_count);
      return matches;
    }

    public static T[] ToEnumArray_enum32<T>(this T self) where T : struct
    {
      if (!self.GetType().IsEnum)
        return null;
      int value_bits = System.Convert.ToInt32(self);
      int length = global::System.Enum.GetValues(typeof (T)).Length;
      T[] matches = new T[length];
      int match_count = 0;
      System.Array values = global::System.Enum.GetValues(typeof (T));
      int i = 0;
      for (int value_count = values.Length; i < value_count; ++i)
      {
        if (((int) values.GetValue(i) & value_bits) != 0)
        {
          matches[match_count] = (T) values.GetValue(i);
          ++match_count;
        }
      }
      System.Array.Resize(ref matches, match_count);
      return matches;
    }

    public static bool HasFlag(this System.Enum self, System.Enum flag)
    {
      if (self.GetType() != flag.GetType())
        return false;
      int self_bits = System.Convert.ToInt32(self);
      int flag_bits = System.Convert.ToInt32(flag);
      // Every flag bit must be present: with self 5, flag 4 gives 5&4=4 and true, flag 6 gives 4
      // and false, and flag 0 is always true.
      return (self_bits & flag_bits) == flag_bits;
    }
  }
}
