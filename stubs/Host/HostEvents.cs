// Part of the stand-in of the host program: what the host's event objects share: each subscribed handler is
// called in turn, and the handling code the host acts on is the strongest one a handler gave.
using System;
using System.Linq;
using Inventor;

namespace Host
{
    internal static class HostEvents
    {
        internal static Delegate[] Handlers(Delegate handlers) => handlers?.GetInvocationList() ?? new Delegate[0];

        internal static int Count(params Delegate[] events) => events.Sum(e => Handlers(e).Length);

        /// <summary>
        /// Cancelled beats handled beats not handled.
        /// </summary>
        internal static HandlingCodeEnum Combine(HandlingCodeEnum sofar, HandlingCodeEnum code) => code > sofar ? code : sofar;
    }
}
