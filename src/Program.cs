using System;
using System.IO;
using System.Text;
using System.Threading;

namespace CpuJobBenchMark
{
    internal class Program
    {
        public static class PrimeTool
        {
            public static bool IsPrime(long candidate)
            {
                // Test whether the parameter is a prime number.
                if ((candidate & 1) != 0)
                {
                    // Test whether the number is odd.
                    for (long i = 3; (i * i) <= candidate; i += 2)
                    {
                        // Find divisor if any, not including 1.
                        if ((candidate % i) == 0)
                            return false; // Is not prime.
                    }
                    // Only odd candidates with no odd divisor up to their square root reach here,
                    // so 1 and the negative odd values are the odd non-primes left.
                    return candidate > 1; // No number below 2 is prime.
                }
                // Is even, only one even prime.
                return (candidate == 2);
            }
        }

        private static void Main(string[] args)
        {
            // With no arguments it writes 60 jobs for 100000 through 100059.
            if (args.Length == 0)
                args = new[] {"GenIsPrimeJS", "60", "100000"};

            if (args[0] == "SimCpuStall")
            {
                bool finishStall = false;
                // Seconds to stall; the percentage divides by this, so zero gives infinity.
                var stallSeconds = Convert.ToDouble(args[1]);
                const int xCursor = 0, yCursor = 1;
                Console.Clear();
                var startTime = DateTime.Now;
                do
                {
                    Console.SetCursorPosition(xCursor, yCursor);
                    Thread.Sleep(64);
                    Console.WriteLine(@"Simulating CPU Stall For ... {0} milliSeconds, {1}%",
                        DateTime.Now.Subtract(startTime).TotalMilliseconds, ((DateTime.Now.Subtract(startTime).TotalSeconds)/stallSeconds)*100);
                   
                    // The stall ends only after more than the requested seconds, checked about
                    // every 64 milliseconds, so it overruns slightly.
                    finishStall = (DateTime.Now.Subtract(startTime).TotalSeconds) > stallSeconds;
                } while (!finishStall);
            }
            else if (args[0] == "isPrime")
            {
                    var candidate = Convert.ToInt64(args[1]);
                    Console.WriteLine(PrimeTool.IsPrime(candidate));                
            }
            else if (args[0] == "GenIsPrimeJS")
            {
                var jobs = new StringBuilder();
                // Convert.ToInt16 throws for counts above 32767; zero or a negative count writes
                // no jobs.
                var iterations= Convert.ToInt16(args[1]);
                var candidate = Convert.ToInt64(args[2]);
                while (iterations > 0)
                {
                    jobs.AppendLine(string.Format("{0} {1}","isPrime",candidate));
                    Console.WriteLine(string.Format("{0} {1}", "isPrime", candidate));
                    candidate++;
                    iterations--;
                }
                // Appends rather than overwrites, so repeated runs add duplicate job lines to the
                // same file.
                File.AppendAllText("isPrime.JobS",jobs.ToString());          
            }
        }
    }
}
