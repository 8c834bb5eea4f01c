/*
 * A process-wide publish/subscribe hub keyed by message identifiers of a generic type. Each closed
 * generic type gets its own lazily created instance holding a dictionary from identifier to a
 * combined multicast handler. Subscribing adds a handler to that delegate, unsubscribing removes
 * it and drops keys left empty, and sending invokes the whole delegate synchronously on the
 * caller's thread.
 */
using System;
using System.Collections.Generic;

namespace Messaging
{
    public class MessageCenter<ID_TYPE>
    {
        public delegate void MessageHandler(ID_TYPE message, Object sender, Object args);

        /// <summary>
        /// Static per closed generic type, so MessageCenter&lt;Message&gt; and
        /// MessageCenter&lt;int&gt; keep entirely separate subscriptions.
        /// </summary>
        private static MessageCenter<ID_TYPE> singleton;

        private Dictionary<ID_TYPE, MessageHandler> events;

        private MessageCenter()
        {
            this.events = new Dictionary<ID_TYPE, MessageHandler>();
        }

        public static MessageCenter<ID_TYPE> Instance
        {
            get
            {
                if (MessageCenter<ID_TYPE>.singleton == null)
                {
                    MessageCenter<ID_TYPE>.singleton = new MessageCenter<ID_TYPE>();
                }
                return MessageCenter<ID_TYPE>.singleton;
            }
        }

        public void SubscribeToMessage(ID_TYPE messageID, MessageHandler handler)
        {
            if (events.ContainsKey(messageID))
            {
                events[messageID] += handler;
            }
            else
            {
                events[messageID] = handler;
            }
        }

        public void UnsubscribeFromMessage(ID_TYPE messageID, MessageHandler handler)
        {
            if (events.ContainsKey(messageID))
            {
                events[messageID] -= handler;

                // Removing the last handler leaves a null delegate; deleting the key keeps
                // SendMessage's ContainsKey check from invoking null.
                if (events[messageID] == null)
                {
                    events.Remove(messageID);
                }
            }
        }

        public void SendMessage(ID_TYPE messageID, Object sender, Object args)
        {
            if (events.ContainsKey(messageID))
            {
                // Handlers run in the order they subscribed; sending an identifier with no
                // subscribers does nothing.
                events[messageID](messageID, sender, args);
            }
        }
    }
}
