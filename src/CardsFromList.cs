/*
 * Shared store for the name parts, the face materials and every card pile. Other components move
 * CardId entries between these lists and tell piles apart by comparing list references against
 * these fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsFromList : MonoBehaviour
{
    public List<string> cols = new List<string>();
    public List<string> nums = new List<string>();
    public List<Material> material = new List<Material>();
    public List<Material> newMaterial = new List<Material>();

    public List<CardId> coloda = new List<CardId>();
    public List<CardId> kozyr = new List<CardId>();

    public List<CardId> playerCards = new List<CardId>();
    public List<CardId> playerTable = new List<CardId>();

    public List<CardId> enemyCards = new List<CardId>();
    public List<CardId> enemyTable = new List<CardId>();

    public List<CardId> done = new List<CardId>();
}
