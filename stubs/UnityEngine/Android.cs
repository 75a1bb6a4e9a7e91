// Stands in for Unity's Android bridge and the game's Android activity with its ad SDK (an ad service, not rebuilt).
// Every call is written to the console. A rewarded video counts as watched at once, and the activity answers as
// the real one does, through UnitySendMessage: SDKADBack(type) sent to the object named SDKAdaptController.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android " + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "LoadRewardVideo")
                GameObject.Find("SDKAdaptController").SendMessage("SDKADBack", args[0]);
        }

        /// <summary>
        /// Ignores fieldName and gives a new object, unlike Unity.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)(object)new AndroidJavaObject();

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
