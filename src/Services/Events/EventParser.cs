/*
 * Extracts the parts of an intrusion event from a panel event-log message and the session's
 * ControlPanelContext. The panel entity comes straight from the context. The area comes from the
 * event's area number or, when that is 0, from an "Ar-" token in the log text, and is then looked
 * up in the context. The user name is the first "Us-" token. Failed lookups and parse errors are
 * logged and become null, 0 or the raw string.
 */
using System;
using System.Text.RegularExpressions;
using Ixdalin.Intrusion.Sdk.Integration.Models;
using Ixdalin.Security.Sdk.Messages;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Intrusion.Sdk.Integration.Services.Events
{
    internal sealed class EventParser : IEventParser
    {
        private readonly ILogger<EventParser> _logger;
        private readonly Regex _userRegExp;
        private readonly Regex _areaRegExp;

        public EventParser(ILogger<EventParser> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _userRegExp = new Regex(@"Us-[0-9]+");
            _areaRegExp = new Regex(@"Ar-[0-9]+");
        }

        public Entity GetArea(ControlPanelContext context, EventLogMessageEvent ev)
        {
            // 0 means the event carries no area number. For example, a log text holding "Ar-3"
            // sets ev.AreaNumber to 3 on the event itself, so callers see the found number
            // afterwards.
            if (ev.AreaNumber == 0)
            {
                var areaNumber = SearchAreaNumber(ev);

                if (areaNumber != 0)
                {
                    ev.AreaNumber = areaNumber;
                }
                else
                {
                    _logger.LogDebug("Generic event for panel {0} has no area identifier", context.Panel.Id);

                    return null;
                }
            }

            var area = context.GetArea(ev.AreaNumber);

            if (area == null)
            {
                _logger.LogWarning("Area not found for AreaNum: {0} of Panel: {1}", ev.AreaNumber, context.Panel.Id);

                return null;
            }

            return new Entity(entityId: area.Id, entityDivisionId: context.Panel.DivisionId, entityName: area.Name);
        }

        public string GetMessage(string msg)
        {
            try
            {
                // Skips the first 18 characters; a shorter msg throws, and the catch returns msg
                // unchanged.
                var span = msg.AsSpan(18);

                span = span.Trim(new[] {' ', '\0'});

                var begin = span.IndexOf(' ');
                var end = span.IndexOf(',');

                // The slice runs from the first space (or the start) up to the first comma. A comma
                // before that start makes the slice throw and the catch returns the raw msg.
                var start = begin > 0 ? begin : 0;
                // For example, a remainder of "Alarm Zone 4, x" gives begin 5 and end 12, so the
                // slice is " Zone 4" and the result is "Zone 4".
                span = end < 0
                    ? span.Slice(start)
                    : span.Slice(start, end - start);

                return span.Trim().ToString();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to get intrusion event message.");

                return msg;
            }
        }

        public Entity GetPanel(ControlPanelContext context, EventLogMessageEvent ev)
        {
            return new Entity(entityId: context.Panel.Id, entityDivisionId: context.Panel.DivisionId, entityName: context.Panel.Name);
        }

        public string GetUserName(ControlPanelContext context, EventLogMessageEvent ev)
        {
            var match = _userRegExp.Match(ev.LogMessage);

            return match.Success ? match.Value : null;
        }

        private int SearchAreaNumber(EventLogMessageEvent ev)
        {
            try
            {
                var match = _areaRegExp.Match(ev.LogMessage);

                // Substring(3) drops "Ar-", so "Ar-07" gives 7. A number too large for int throws,
                // is logged, and yields 0, the same as no match.
                return match.Success ? int.Parse(match.Value.Substring(3)) : 0;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to get area num message.");

                return 0;
            }
        }
    }
}
