/*
 * Runs an endless connectivity check: each cycle pings a host read from pingThis.txt, prints a
 * coloured connected line with the round-trip time or a disconnected line with the exception, then
 * waits ten seconds. Main first creates the text files the loop reads, filling in defaults where
 * needed. Each stat call refreshes the shared static fields website (via getWebsite) and doLog
 * (via log) before using them, so file edits apply on the next cycle. With logging on, results are
 * appended to log.txt and failures also to errors.txt.
 */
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
        /// <summary>
        /// Holds the previous cycle's instance so it can be disposed before the next one is
        /// created.
        /// </summary>
        public static Ping ping;
        public static PingReply reply;
        public static string website = "google.com";
        public static Boolean doLog;
        public static string doLogContents;
        public static void beep()
        {
            int beepsLeft = 3;
            while(beepsLeft > 0)
            {
                beepsLeft--;
                Console.Beep();
            }

        }
        
        public static void stat()
        {
            string date = DateTime.Now.ToString();
            try
            {
                // A missing pingThis.txt throws here and is reported as a disconnection.
                getWebsite();
                ping?.Dispose();
                ping = new Ping();
                reply = ping.Send(website, 1000);
                // Non-success replies, such as a timeout after the 1000 ms limit, become
                // exceptions so that every failure takes the catch path.
                if (reply.Status != IPStatus.Success)
                {
                    throw new PingException(reply.Status.ToString());
                }
                
                // A successful reply of 1000 ms or more prints nothing but is still logged below.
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
                // The switch is reread just before it is checked, so the file is consulted once
                // per cycle.
                log();
                if (doLog == true)
                {
                    File.AppendAllText("log.txt", "\n LOGINFO: " + date + " : " + netT + " | " + "PING: " + reply.RoundtripTime);
                }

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
                // Three beeps are given per failed cycle, one after another.
                beep();
                log();
                if (doLog == true)
                {
                    File.AppendAllText("log.txt", "\n --LOGINFO: " + date + " : " + netF);
                    File.AppendAllText("errors.txt", "\n ERRORINFO: " + ex.ToString());
                }

                // Failures wait the same ten seconds, so a dead link is reported about every ten
                // seconds.
                Thread.Sleep(10000);
                
            }
        }

        public static void log()
        {
            // doLog.txt is read on every cycle, so edits take effect without a restart; only "yes"
            // in any case, with no surrounding whitespace, turns logging on, and a missing or
            // unreadable file turns it off.
            string doOrNot;
            try
            {
                doOrNot = File.ReadAllText("doLog.txt");
            }
            catch (Exception)
            {
                doOrNot = "";
            }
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
            // The header written by Main alone, with surrounding whitespace trimmed, means the
            // default host; otherwise the text after the header, or the whole file where the
            // header is gone, is trimmed and used as the host name.
            string text = File.ReadAllText("pingThis.txt").Trim();
            if (text != "ENTER A PREFERRED URL TO PING BELOW. EXCLUDE 'HTTP://' or 'HTTPS://'")
            {
                // The header is 68 characters long, so for example a file holding the header, a
                // newline and "example.com" gives the host "example.com".
                website = (text.StartsWith("ENTER A PREFERRED URL TO PING BELOW. EXCLUDE 'HTTP://' or 'HTTPS://'") ? text.Remove(0, 68) : text).Trim();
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
            // A missing or empty doLog.txt is set to "yes", so logging is on by default; a file of
            // only whitespace is left as it is.
            if (!File.Exists("doLog.txt") || doLogContents == String.Empty)
            { 
                File.WriteAllText("doLog.txt", "yes");
            }
            Console.Title = "internetStat version:1.5 by jalvilin";
            // stat sleeps itself, so this loop needs no delay.
            while (true)
            {
                stat();
            }

        }
    }
}
