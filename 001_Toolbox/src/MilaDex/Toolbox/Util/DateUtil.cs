/*
 * Static helpers that turn the current time into millisecond counts and render a remaining
 * TimeSpan as hours and minutes, with whole days folded into the hour count.
 */
using System;
using UnityEngine;

namespace MilaDex.Toolbox.Util
{
  public class DateUtil
  {
    private static readonly DateTime Jan1st1970 = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

    public static ServerTime ServerTime;


    public static long CurrentEpocTimeMillis ()
    {
      return (long) ((DateTime.UtcNow - Jan1st1970).TotalMilliseconds);
    }

    public static DateTime GetEpocDateTime (long milliseconds)
    {
      return new DateTime(Jan1st1970.Ticks + (milliseconds * 10000));
    }

    public static long CurrentTimeMilliseconds ()
    {
      return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }

    public static string GetHoursMinutesLeftString (TimeSpan timeRemaining)
    {
      // Days are added into hours, so 1 day, 2 hours and 5 minutes gives "26:05"; minutes are
      // padded to two digits, hours are not.
      return string.Format("{0}:{1}", timeRemaining.Days * 24+timeRemaining.Hours, timeRemaining.Minutes.ToString("D2"));
    }

    public static string GetHoursMinutesSecondsLeftString (TimeSpan timeRemaining)
    {
      return string.Format("{0}:{1}:{2}", timeRemaining.Days * 24+timeRemaining.Hours, timeRemaining.Minutes.ToString("D2"), timeRemaining.Seconds.ToString("D2"));
    }
  }
}
