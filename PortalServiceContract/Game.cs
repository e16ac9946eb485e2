/*
 * Game record with date, time, season, week and both club codes; ToString turns it into a display
 * label.
 */
using System;

namespace PortalServiceContract
{
    public class Game
    {
        public int GameKey { get; set; }
        public DateTime GameDate { get; set; }
        public string GameTime { get; set; }
        public int Season { get; set; }
        public string SeasonType { get; set; }
        public int Week { get; set; }
        public string HomeClubCode { get; set; }
        public string VisitClubCode { get; set; }

        public override string ToString()
        {
            // Only the visiting club code picks the branch: if it is null or whitespace, the
            // placeholder is returned whatever the other fields hold; otherwise Season 12,
            // SeasonType REG, Week 3, visitor AA, home BB and key 7 give "12 REG Week 3 - AA AT BB
            // (7)".
            if (!string.IsNullOrWhiteSpace(this.VisitClubCode))
                return string.Format("{0} {1} Week {2} - {3} AT {4} ({5})", Season, SeasonType, Week,
                    VisitClubCode, HomeClubCode, GameKey);
            else
                return "-- Select Game --";
        }
    }
}
