/*
 * Android alert options whose Cancelable value is copied from the static DefaultCancelable when
 * each instance is constructed.
 */
using UnityEngine;

namespace PaperPlaneTools {
public class AlertAndroidOptions {
	
	public static bool DefaultCancelable = true;
	
	public bool Cancelable {
		get; set;
	} 
	
	
	public AlertAndroidOptions() {
		this.Cancelable = DefaultCancelable;
	}
	
	
}

}
