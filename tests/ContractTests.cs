/*
 * Checks the labels that a filled GameServer and a default Game print.
 */
using PortalServiceContract;
using Xunit;

namespace Tests
{
    public class ContractTests
    {
        [Fact]
        public void Game_ToString_ShowsLabelOrPlaceholder()
        {
            var server = new GameServer { GameKey = 58001, Season = 2026, SeasonType = "REG", Week = 3, VisitClubCode = "NE", HomeClubCode = "NYJ", Host = "localhost" };

            // Label format: season, season type, week, visiting club AT home club, then the key in
            // parentheses.
            Assert.Equal("2026 REG Week 3 - NE AT NYJ (58001)", server.ToString());
            Assert.Equal("-- Select Game --", new Game().ToString());
        }
    }
}
