// Stand-in for Unity's analytics service (UnityEngine.Analytics): every call is written to the log.
namespace UnityEngine.Analytics
{
    public enum Gender { Male }

    public static class Analytics
    {
        public static void CustomEvent (string customEventName)
        {
            Debug.Log ("Analytics event: " + customEventName);
        }

        public static void SetUserGender (Gender gender)
        {
            Debug.Log ("Analytics user gender: " + gender);
        }

        public static void SetUserBirthYear (int birthYear)
        {
            Debug.Log ("Analytics user birth year: " + birthYear);
        }
    }
}
