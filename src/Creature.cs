using UnityEngine;

public enum EntityType { Player, Slime, Robot };
public enum StatType { Health, Speed, Attack, Carry }
public enum AIState { Wandering, Seeking, Attacking, Dying };
