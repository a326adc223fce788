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
            // Next(10000000, 100000000) yields a number of eight digits, so the padding below
            // leaves it as it is.
            Generated += Ran.Next(10000000, 100000000);
            return Generated.PadLeft(StartNumber, '3');
        }
    }
}
