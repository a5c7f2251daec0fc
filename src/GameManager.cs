/*
 * Holds shared game state in static lists: registered characters, spawn tiles and the active
 * StageLoader. AtEnd starts the next stage load once the first two characters both report AtEnd.
 * Respawn flies a character up, across and down onto a spawn tile of the other colour, then hands
 * it to that tile.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class GameManager
{
   public static List<Character> playerCharacters = new List<Character>();
   public static List<TileTag> spawn= new List<TileTag>();

   public static StageLoader s_Loader = null;
   public static void AtEnd()
   {
       // Needs at least two registered characters; their indices follow enable order.
       if (playerCharacters[0].AtEnd && playerCharacters[1].AtEnd)
       {
           s_Loader.StartCoroutine(s_Loader.LoadStage());
       }
      
   }

   public static void AddCharacter(Character character)
   {
       playerCharacters.Add(character);
   }

   public static void Respawn(Character character)
   {
       character.AtEnd = false;
       // Stops a chain already running, which would land the character while this one lifts it.
       character.transform.DOKill();
       // With an empty spawn list, the character is neither frozen nor moved.
       foreach (var tag in spawn)
       {
           character.CanMove = false;
           character.PlayAnimationClip("fall", Vector3.back);
           // A tile of the character's own colour is skipped, in line with characters standing
           // only on the other colour.
           if (character.CharacterColor != tag.TileColor)
           {
               character.transform.DOMove(character.transform.position + Vector3.up * 5, 1)

                   .OnComplete(() =>
                   {
                       // A zero-duration tween jumps the character to five units above the spawn
                       // tile before it descends.
                       character.transform.DOMove(tag.transform.position + Vector3.up * 5, 0)

                           .OnComplete(() =>
                           {
                               character.transform.DOMove(tag.transform.position, 1)
                                   
                                   .OnComplete(() =>
                                   {
                                       
                                       tag.SpawnedPlayer(character);
                                   });
                           });
                   });
           }
       }
   }

   public static void SetSpawn(TileTag tag)
   {
       spawn.Add(tag);
   }

   public static void ReturnToSpawn()
   {
       foreach (var character in playerCharacters)
       {
           Respawn(character);
           character.HeldKey = false;
       }
       
   }

}
