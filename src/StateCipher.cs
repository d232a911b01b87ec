/*
 * Turns the save text into a scrambled line and back, checking it with a checksum. Encode hashes
 * the text into a 28-bit seed. It emits the characters in a seed-driven order, each XORed with a
 * rotating key, then inserts the seed as four 7-bit characters at fixed pseudo-random positions.
 * Decode removes those four characters, rebuilds the seed, and undoes the reordering and XOR. It
 * returns null unless the result's checksum equals the seed.
 */
using System.Collections.Generic;

public class StateCipher {
    public static string Encode(string s) {
        if (s.Length < 4) {
            return null;
        }
        
        int seed = Checksum(s);
        int rndStart = seed;
        
        string tmp = string.Empty;
        List<int> order = Permutation(seed, s.Length, s.Length);
        foreach (int i in order) {
            int c = s[i] - 32;
            c ^= rndStart & 63;
            // rotate the key by a bit
            rndStart = ((rndStart >> 31) & 1) + (rndStart << 1);
            tmp += (char)(c + 32);
        }
        s = tmp;

        // insert the 28 bit seed as 4 characters at pseudo-random positions
        List<int> seedL = Permutation(17, 4, s.Length);
        // Positions are drawn for the length before insertion. Decode passes its length minus 4 to
        // get the same list.
        for (int i = 0; i < 4; i++){
            int seedOr = (seed >> (7 * i)) & 127;
            InsertChar(ref s, seedL[i], seedOr);
        }
        return s;
    }
    
    public static string Decode(string s) {
        if (s.Length < 8){
            return null;
        }
        
        List<int> seedL = Permutation(17, 4, s.Length - 4);
        
        int seed = 0;
        // Characters are taken in reverse insertion order, because each insert shifted the text
        // after it. The first one taken lands in the seed's top 7 bits.
        for (int i = 0; i < 4; i++){
            seed <<= 7;
            int seedOr = TakeChar(ref s, seedL[3 - i]);
            seed += seedOr;
        }
        
        int rndStart = seed;
        List<int> order = Permutation(seed, s.Length,  s.Length);
        char[] tmp = new char[s.Length];
        for (int i = 0; i < s.Length; i++) {
            int c = s[i] - 32;
            c ^= rndStart & 63;
            rndStart = ((rndStart >> 31) & 1) + (rndStart << 1);
            tmp[order[i]] = (char)(c + 32);
        }
        string s2 = string.Empty; 
        foreach (var item in tmp) {                    
            s2 += item;
        }
        if (Checksum(s2) != seed) {
            return null;
        }
        return s2;
    }

    /// <summary>
    /// Picks n distinct values from 0..m-1 with a linear-congruential step on i, removing each pick
    /// from the pool, so the same arguments always give the same list. A step that overflows to a
    /// negative value is masked to 27 bits.
    /// </summary>
    private static List<int> Permutation(int i, int n, int m) {
        List<int> ret = new List<int>();
        List<int> nums = new List<int>();
        for (int j = 0; j < m; j++) {
            nums.Add(j);
        }
        for (int j = 0; j < n; j++) {
            i = i * 23 + 27;
            if (i < 0) {
                i = i & ((1 << 27) - 1);
            }
            int next = nums.Count == 1 ? 0 : i % nums.Count;
            ret.Add(nums[next]);
            nums.RemoveAt(next);
        }
        return ret;
    }

    private static int TakeChar(ref string s, int i) {
        int c = s[i] - 32;
        s = s.Substring(0, i) + s.Substring(i + 1, s.Length - i - 1);
        return c;
    }

    private static void InsertChar(ref string s, int i, int v) {
        s = s.Substring(0, i) + (char)(v + 32) + s.Substring(i, s.Length - i);
    }

    /// <summary>
    /// Masked to 28 bits so the seed fits in four 7-bit characters.
    /// </summary>
    private static int Checksum(string s) {
        int ret = 0x1499;
        for (int i = 0; i < s.Length; i++) {
            int c = s[i] - 32;
            int t0 = (ret >> ((c + ret) * 137 & 6));
            int t1 = (ret << ((c + ret) * 107 & 5));
            int t2 = ((ret - c) * 167 ^ 997);
            ret = t0 + t1 + t2;
        }
        ret = ret & 0xFFFFFFF;
        return ret;
    }
}
