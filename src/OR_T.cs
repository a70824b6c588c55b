/*
 * Solves a single-constraint 0/1 knapsack with the Google OR-Tools knapsack solver, taking its
 * input as comma-separated text arguments. It returns the total weight of the chosen items
 * together with their values. Main parses values, weights and capacities, reshapes the weights
 * through OneD_2 into the one-row matrix the solver takes, runs the branch-and-bound solver, and
 * then walks the items to collect the chosen ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.OrTools.Algorithms;

namespace SlabHandle
{
    public class OR_T
    {


        
        public static IDictionary<String, IList<String>> Main(String[] args)
        {




            // Create the solver.
            KnapsackSolver solver = new KnapsackSolver(
            KnapsackSolver.SolverType.KNAPSACK_MULTIDIMENSION_BRANCH_AND_BOUND_SOLVER, "KnapsackExample");

            // Define problem data.
            Int64[] values = args[0].Replace("{", "").Replace("}", "").Split(',').ToList().ConvertAll<Int64>(p => Int64.Parse(p)).ToArray();

            // The flat weight list becomes a 1×n matrix with one row for the single constraint,
            // and with len 1 OneD_2 never returns null. Braces are stripped and each part goes
            // through Int64.Parse, so an empty part, such as the one left by "{}", throws
            // FormatException.
            Int64[,] weights = OneD_2<Int64>(args[1].Replace("{", "").Replace("}", "").Split(',').ToList().ConvertAll<Int64>(p => Int64.Parse(p)).ToArray(), 1);

            Int64[] capacities = args[2].Replace("{", "").Replace("}", "").Split(',').ToList().ConvertAll<Int64>(p => Int64.Parse(p)).ToArray();

            List<string> ms = new List<string>();

            long ss = 0;


            Dictionary<String, IList<String>> result = new Dictionary<string, IList<string>>();

            solver.Init(values, weights, capacities);

            long computedValue = solver.Solve();
            string packedItemsString = "Selected item indexs : ";


            for (int i = 0; i < values.Length; i++)
            {
                // Item values, not indices, are recorded, so two chosen items with the same value
                // give equal entries. Example: values {3,5,2}, weights {3,5,2} and capacity {7}
                // make items 1 and 2 the best pick, giving ms ["5","2"] and ss 7.
                if (solver.BestSolutionContains(i))
                {
                    ms.Add(values[i].ToString());
                    ss += weights[0, i];
                }
            }


            // The dictionary always holds exactly one entry, keyed by the summed weight as text.
            result.Add(ss.ToString(), ms);

            return result;
        }



        /// <summary>
        /// Reshapes the array row-major into len rows of obj.Length/len columns, and returns null
        /// when the length is not a multiple of len. A len of 0 throws DivideByZeroException at the
        /// modulo. Example: 6 items with len 2 give size 3, and index 4 lands at [1,1].
        /// </summary>
        public static T[,] OneD_2<T>(T[] obj, int len)
        {

            if (obj.Length % len == 0)
            {
                int size = obj.Length / len;
                T[,] ret = new T[len, size];
                for (int i = 0; i < obj.Length; ++i)
                    ret[i / size, i % size] = obj[i];
                return ret;

            }
            return null;

        }

        

    }


}
