using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenneVan
{
    public partial class Plugin
    {
        /// <summary>
        /// Wraps the arena's player spawning, which with the expansion on hard-sets the creature
        /// reputation of Hunter, Monk and Artificer every round, so the reputation options can undo
        /// it.
        /// </summary>
        public void VATSpawnPlayersBecauseUglyHardcodedMoment(On.ArenaGameSession.orig_SpawnPlayers orig, ArenaGameSession self, Room room, List<int> suggestedDens)
        {
            // With both options off the game's own spawning runs untouched.
            if (self == null || self.creatureCommunities == null || (ModOptions.keepreputation.Value == false && ModOptions.defaultreputation.Value == false))
            {
                orig.Invoke(self, room, suggestedDens);
                return;
            }

            // Copied before spawning, since the game overwrites the likes in place.
            float[,] likesBefore = (float[,])self.creatureCommunities.playerOpinions.Clone();
            orig.Invoke(self, room, suggestedDens);

            // The sitting keeps the communities only once a round has ended, so in the first round
            // the game's own values stand.
            if (ModOptions.keepreputation.Value == true && self.arenaSitting != null && self.arenaSitting.savCommunities != null)
            {
                self.creatureCommunities.playerOpinions = likesBefore;
                Debug.Log("VAT: Creature reputation kept from the last round");
            }
            if (ModOptions.defaultreputation.Value == true)
            {
                Array.Clear(self.creatureCommunities.playerOpinions, 0, self.creatureCommunities.playerOpinions.Length);
                Debug.Log("VAT: Creature reputation set to default");
            }
        }
    }
}
