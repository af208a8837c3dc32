/*
 * Plain data classes for an enemy level: a level holds a list of waves, each wave holds a list of
 * groups, and each group lists the enemy kinds it spawns with their counts.
 */
using System.Collections.Generic;

//敌人关卡数据
public class EnemyLevelData
{
    public int launchWaveCount;//发波次数

    public List<EnemyWaveData> waveList = new List<EnemyWaveData>();//波次列表
}

//每波敌人的数据
public class EnemyWaveData
{
    public int id;

    public float launchInterval;//发起后多少时间开始发出队列

    public float waveDuration;//波次持续时间

    public List<EnemyGroupData> groupList = new List<EnemyGroupData>();//分组列表
}

public class EnemyGroupData
{
    public EnemyPosType posType;//出现的上下中位置

    public bool onlyDown;//只向下出现

    public List<EnemyData> members = new List<EnemyData>();//组成成员列表

    /// <summary>
    /// Each entry pairs with the members entry at the same index, but nothing here keeps the two
    /// lists the same length.
    /// </summary>
    public List<int> memberCounts = new List<int>();//组成成员项对应数量

    public bool isDown = true;//是否从下面出现

    public float rectWidth = -1;//每个小格子的宽度(论文尺寸)
    public float rectHeight = -1;//每个小格子的高度(论文尺寸)
    public float widthScopeMin = -100;//出现中线的可随机的左右范围
    public float widthScopeMax = -100;

    public int chooseValue = 1;//点出现的组合数量
}
