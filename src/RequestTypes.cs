/*
 * Names the three request-type strings HandleRequest compares against, and Methods builds a fresh
 * list of them on every read.
 */
using System.Collections.Generic;

namespace ScadaCsharpNodeAdapter
{
    public static class RequestTypes
    {
        public const string History = "history";
        public const string PickMeas = "pick_meas";
        public const string Real = "real";
        public static List<string> Methods
        {
            get
            {
                return new List<string> { History, PickMeas, Real };
            }
        }
    }
}
