/*
 * Declares an input event delegate and its arguments: controller index, button pressure and
 * touchpad axis.
 */
using UnityEngine;

namespace CurvedUI {
    public delegate void ViveInputEvent(object sender, ViveInputArgs e);

    public struct ViveInputArgs {
        public uint controllerIndex;
        public float buttonPressure; //0-1
        public Vector2 touchpadAxis; //0-1
    }
}
