/*
 * Names the six history sampling strategies accepted by --sampling_strategy and matched exactly in
 * HandleRequest. Methods returns a new list of all six, in declaration order, on each access.
 */
using System.Collections.Generic;

namespace ScadaCsharpNodeAdapter
{
    public static class SamplingStrategies
    {
        public const string Raw = "raw";
        public const string Snap = "snap";
        public const string Average = "average";
        public const string Min = "min";
        public const string Max = "max";
        public const string Interpolated = "interpolated";

        public static List <string> Methods
        {
            get
            {
                return new List<string> { Raw, Snap, Average, Min, Max, Interpolated};
            }
        }
    }
}
