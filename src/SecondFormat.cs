/*
 * Turns a millisecond count into an "hh:mm:ss" string, dropping leftover milliseconds and
 * zero-padding each part through timeFormat.
 */
using UnityEngine;

public class SecondFormat {
	public SecondFormat () {

	}
	public static string format(int milliseconds){
		int totalSecond = milliseconds / 1000;

		int hour = totalSecond /3600;
		totalSecond = totalSecond % 3600;

		int min = totalSecond / 60;
		totalSecond = totalSecond % 3600;

		int second = totalSecond % 60;

		// For 3725000 ms: 3725 s gives hour 1, min 2, second 5, so "01:02:05".
		return timeFormat (hour) + ":" + timeFormat (min) + ":" + timeFormat (second);
	}

	private static string timeFormat(int time_int){
		
		if(time_int <= 0){
			return "00";
		}else if(time_int < 10){
			return "0" + time_int;
		}
		
		return time_int.ToString();
	}
}
