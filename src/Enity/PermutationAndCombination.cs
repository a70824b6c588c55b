/*
 * Generic helpers that list combinations or arrangements of an array's elements, each result a
 * fresh T[] in a List. Combinations come from a recursive index chooser that fills a shared int
 * buffer from its last position down, and copies the chosen elements out once the buffer is full.
 * Arrangements come from swap-and-recurse over a range of the array, swapping back after each
 * branch so the input ends in its original order. Partial arrangements of size n chain the two:
 * each size-n combination is then fully permuted.
 */
using System;
using System.Collections.Generic;

namespace SlabHandle.Enity
{
    /// <summary>
    /// 从n个不同元素里面最多有几种选法（c）所有可能的排列（p）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PermutationAndCombination<T>
    {
        /// <summary>
        /// 交换方法
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void Swap(ref T a, ref T b)
        {
            T temp;
            temp = a;
            a = b;
            b = temp;
        }
        /// <summary>
        /// 获得组合
        /// </summary>
        /// <param name="list"></param>
        /// <param name="t"></param>
        /// <param name="n"></param>
        /// <param name="m"></param>
        /// <param name="b"></param>
        /// <param name="M"></param>
        private static void GetCombination(ref List<T[]> list, T[] t, int n, int m, int[] b, int M)
        {
            // Position m-1 takes index i-1, and stopping at i = m leaves at least m-1 smaller
            // indices for the lower positions, so indices rise strictly from left to right. For
            // elements A, B, C and n = 2 the output is B,C then A,C then A,B.
            for (int i = n; i >= m; i--)
            {
                b[m - 1] = i - 1;
                if (m > 1)
                {
                    GetCombination(ref list, t, i - 1, m - 1, b, M);
                }
                else
                {
                    if (list == null)
                    {
                        list = new List<T[]>();
                    }
                    // A new array is needed for each result because b is reused and overwritten by
                    // the next branch. The copy relies on b.Length being equal to M.
                    T[] temp = new T[M];
                    for (int j = 0; j < b.Length; j++)
                    {
                        temp[j] = t[b[j]];
                    }
                    list.Add(temp);
                }
            }
        }
        /// <summary>
        /// 获得排列
        /// </summary>
        /// <param name="list"></param>
        /// <param name="t"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        private static void GetPermutation(ref List<T[]> list, T[] t, int startIndex, int endIndex)
        {
            // Once the fixed prefix reaches endIndex, the whole array is copied out, including any
            // items outside the range.
            if (startIndex == endIndex)
            {
                if (list == null)
                {
                    list = new List<T[]>();
                }
                T[] temp = new T[t.Length];
                t.CopyTo(temp, 0);
                list.Add(temp);
            }
            else
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    Swap(ref t[startIndex], ref t[i]);
                    GetPermutation(ref list, t, startIndex + 1, endIndex);
                    // Swapping back restores the order, so the next i starts from the same
                    // arrangement. For {1,2,3} this yields 123, 132, 213, 231, 321, 312.
                    Swap(ref t[startIndex], ref t[i]);
                }
            }
        }
        /// <summary>
        /// 目标集合从起始到结束位置获得排列
        /// </summary>
        /// <param name="t"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public static List<T[]> GetPermutation(T[] t, int startIndex, int endIndex)
        {
            // Out-of-range bounds give null. An empty array passes with endIndex -1 and yields an
            // empty list, as does a startIndex past endIndex.
            if (startIndex < 0 || endIndex > t.Length - 1)
            {
                return null;
            }
            List<T[]> list = new List<T[]>();
            GetPermutation(ref list, t, startIndex, endIndex);
            return list;
        }
        /// <summary>
        /// 目标集合获得全排列
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static List<T[]> GetPermutation(T[] t)
        {
            return GetPermutation(t, 0, t.Length - 1);
        }
        /// <summary>
        /// 目标集合获得部分排列组合
        /// </summary>
        /// <param name="t"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<T[]> GetPermutation(T[] t, int n)
        {
            if (n > t.Length)
            {
                return null;
            }
            List<T[]> list = new List<T[]>();
            // The number of results is C(len,n) times n!, e.g. 3 elements with n = 2 give 3
            // combinations × 2 orders = 6.
            List<T[]> listTemp = GetCombination(t, n);
            for (int i = 0; i < listTemp.Count; i++)
            {
                List<T[]> listTemp1 = new List<T[]>();
                GetPermutation(ref listTemp1, listTemp[i], 0, n - 1);
                list.AddRange(listTemp1);
            }
            return list;
        }
        /// <summary>
        /// 目标集合获得组合
        /// </summary>
        /// <param name="t"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<T[]> GetCombination(T[] t, int n)
        {
            if (t.Length < n)
            {
                return null;
            }
            // This is the shared index buffer. n must be at least 1, since n = 0 makes the first
            // write go to b[-1] and throw IndexOutOfRangeException.
            int[] temp = new int[n];
            List<T[]> list = new List<T[]>();
            GetCombination(ref list, t, t.Length, n, temp, n);
            return list;
        }
    }
}
