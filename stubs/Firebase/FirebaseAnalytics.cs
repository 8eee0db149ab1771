// Stand-in for the analytics SDK (Firebase.Analytics): LogEvent overloads and the names the game uses.
// Every event is written with Debug.Log and kept in FirebaseAnalytics.Events; callers may log from
// thread-pool continuations, so the list is guarded by a lock on itself.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }

        public object Value { get; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public class LoggedEvent
    {
        public string Name { get; }

        public Parameter[] Parameters { get; }

        public LoggedEvent(string name, Parameter[] parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public override string ToString()
        {
            return Name + "(" + string.Join(", ", Parameters.Select(p => p.ToString())) + ")";
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public const string EventPostScore = "post_score";

        public const string ParameterScore = "score";

        // Every logged event in order; lock (Events) while reading it from another thread.
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

        public static void LogEvent(string name)
        {
            Keep(new LoggedEvent(name, new Parameter[0]));
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Keep(new LoggedEvent(name, new[] { new Parameter(parameterName, parameterValue) }));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Keep(new LoggedEvent(name, new[] { new Parameter(parameterName, parameterValue) }));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Keep(new LoggedEvent(name, new[] { new Parameter(parameterName, parameterValue) }));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Keep(new LoggedEvent(name, parameters));
        }

        /// <summary>
        /// Keeps any event name as given, while Firebase Analytics drops events whose names break
        /// its rules, such as names over 40 characters.
        /// </summary>
        static void Keep(LoggedEvent loggedEvent)
        {
            Debug.Log("Analytics event " + loggedEvent);
            lock (Events)
            {
                Events.Add(loggedEvent);
            }
        }
    }
}
