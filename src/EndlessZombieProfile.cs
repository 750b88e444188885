using UnityEngine;

public class EndlessZombieProfile {

    //生命值 = 基准生命值*系数
    public float hp_rate;

    //攻击力 = 基准攻击力*系数
    public float attack_Rate;

}
