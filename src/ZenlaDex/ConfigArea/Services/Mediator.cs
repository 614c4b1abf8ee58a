/*
 * Routes string-keyed messages to handlers through one process-wide map. Subscribe appends a
 * handler to the message's list, Publish calls each handler in subscription order with the given
 * parameter, and UnSubscribe drops handlers by the runtime type of their target object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.ConfigArea.Services
{
    public static class Mediator
    {
        private static readonly IDictionary<string, List<Action<object>>> messageToActionsMap =
            new Dictionary<string, List<Action<object>>>();

        /// <summary>
        /// Duplicates are kept, so a handler subscribed twice runs twice per publish.
        /// </summary>
        public static void Subscribe(string message, Action<object> action)
        {
            List<Action<object>> actions;
            if (messageToActionsMap.ContainsKey(message))
            {
                actions = messageToActionsMap[message];
            }
            else
            {
                actions = new List<Action<object>>();
                messageToActionsMap.Add(message, actions);
            }
            actions.Add(action);
        }

        public static void UnSubscribe(Type type)
        {
            // Matching uses the exact runtime type of the handler's target, so handlers on derived
            // types and static handlers (null target) stay. For example, with handlers from A, B
            // and A under one message, UnSubscribe(typeof(A)) leaves only B.
            var removeList = messageToActionsMap
               .SelectMany(map => map.Value, (map, target) => new { map, target })
               .Where(a => a.target.Target != null && a.target.Target.GetType() == type)
               .Select(a => a.map).ToList();

            // Only handlers of this type are dropped; a message entry is removed once no
            // handlers remain for it.
            removeList.ForEach(p =>
            {
                var remaining = p.Value.Where(a => a.Target == null || a.Target.GetType() != type).ToList();
                if (remaining.Count == 0) messageToActionsMap.Remove(p.Key);
                else messageToActionsMap[p.Key] = remaining;
            });
        }

        public static void Publish(string message, object parameter)
        {
            // Publishing a message with no subscribers does nothing.
            if (!messageToActionsMap.ContainsKey(message)) return;
            var actions = messageToActionsMap[message];

            actions.ForEach(subscriber => subscriber.Invoke(parameter));
        }
    }
}
