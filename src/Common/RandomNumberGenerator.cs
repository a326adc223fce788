using System;

namespace PeldaTec.WebApi.Common
{
    public class RandomNumberGenerator
    {
        /// <summary>
        /// GetUniqueReferenceNumber
        /// </summary>
        public static string GetUniqueReferenceNumber()
        {
            const int StartNumber = 8;
            // The generator is seeded from a new GUID's hash so that calls made close together do
            // not share a time-based seed.
            var Ran = new Random(Guid.NewGuid().GetHashCode());
            string Generated = "";
            // Next(1, 10) yields one digit from 1 to 9.
            Generated += Ran.Next(1, 10);
            // The digit is left-padded with '3' to eight characters, e.g. 7 becomes "33333337", so
            // there are only nine possible results.
            return Generated.PadLeft(StartNumber, '3');
        }
    }
}
