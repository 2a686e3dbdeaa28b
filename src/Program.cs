using System;
using System.Collections.Generic;

using System.Net.NetworkInformation;
using System.IO;
using System.Threading;

namespace internetStat
{
    class Program
    {
        public static string netT = "CONNECTED";
        public static string netF = "DISCONNECTED";
        public static Ping ping;
        public static PingReply reply;
        public static string website = "google.com";
        public static Boolean doLog;
        public static string doLogContents;
        /// <summary>
        /// Beeps three times.
        /// </summary>
        public static void beep()
        {
            int num = 3;
            while(num > 0)
            {
                num--;
                Console.Beep();
            }

        }
        
        public static void stat()
        {
            string date = DateTime.Now.ToString();
            try
            {
                getWebsite();
                ping = new Ping();
                reply = ping.Send(website, 1000);
                if (reply.Status != IPStatus.Success)
                {
                    // A failed status is turned into an exception so that timeouts and unreachable
                    // hosts share the catch path with beep and error logging.
                    throw new PingException(reply.Status.ToString());
                }
                
                // With the 1000 ms timeout, a successful reply is expected below this bound; a
                // reply at or above it skips the console line but is still logged.
                if(reply.RoundtripTime < 1000)
                {
                    Console.WriteLine(date);
                    Console.Write("internetStat: ");
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write(netT);
                    Console.ResetColor();
                    Console.Write(" | ");
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    Console.WriteLine("PING: " + reply.RoundtripTime);
                    Console.ResetColor();
                }
                log();
                if (doLog == true)
                {
                    File.AppendAllText("log.txt", "\n LOGINFO: " + date + " : " + netT + " | " + "PING: " + reply.RoundtripTime);
                }

                // Each branch waits ten seconds itself, fixing the interval of Main's loop.
                Thread.Sleep(10000);

            }catch(Exception ex)
            {
                Console.WriteLine(date);
                Console.Write("internetStat: ");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(netF);
                Console.ResetColor();
                Console.BackgroundColor = ConsoleColor.Blue;
                Console.WriteLine(ex.ToString());
                Console.ResetColor();
                beep();
                log();
                if (doLog == true)
                {
                    File.AppendAllText("log.txt", "\n --LOGINFO: " + date + " : " + netF);
                    File.AppendAllText("errors.txt", "\n ERRORINFO: " + ex.ToString());
                }

                Thread.Sleep(10000);
                
            }
        }

        public static void log()
        {
            // doLog.txt is read on every cycle, so edits take effect without a restart; only "yes"
            // in any case, with no surrounding whitespace, turns logging on.
            string doOrNot = File.ReadAllText("doLog.txt");
            if(doOrNot.ToLower() == "yes")
            { 
                doLog = true;
            }
            else
            {
                doLog = false;
            }
        }

        public static void getWebsite()
        {
            // The header written by Main is the exact text compared here; any other file content
            // has its first 70 characters dropped and the remainder is used as the host name.
            if (File.ReadAllText("pingThis.txt") != "ENTER A PREFERRED URL TO PING BELOW. EXCLUDE 'HTTP://' or 'HTTPS://'")
            {
                // Remove(0, 70) throws if the file holds fewer than 70 characters; that exception
                // lands in stat's catch and is reported as a disconnection.
                website = (File.ReadAllText("pingThis.txt")).Remove(0, 70);
            }
            else
            {
                website = "google.com";
            }
            
        }

        static void Main(string[] args)
        {
            
            if(File.Exists("doLog.txt"))
            {
                doLogContents = File.ReadAllText("doLog.txt");
            }
            if (!File.Exists("pingThis.txt"))
            {
                File.WriteAllText("pingThis.txt", "ENTER A PREFERRED URL TO PING BELOW. EXCLUDE 'HTTP://' or 'HTTPS://'");
            }
            if (!File.Exists("errors.txt"))
            {
                File.WriteAllText("errors.txt", "");
            }
            // An empty or missing doLog.txt is reset to "yes", so logging defaults to on.
            if (!File.Exists("doLog.txt") || doLogContents == String.Empty)
            { 
                File.WriteAllText("doLog.txt", "yes");
            }
            Console.Title = "internetStat version:1.5 by jalvilin";
            while (true)
            {
                stat();
            }

        }
    }
}
