/*
 * Keeps a singleton history of scene names so backLastLevel can return to the previous scene. The
 * stack starts with GamePanel at index 0 as the home entry, and loading a scene moves its name to
 * the top. The async and loading-screen paths cap the stack at three entries by dropping index 1,
 * which keeps the home entry. Loading-screen paths pass the target name to LoadingScenLogic and
 * load the "loading" scene instead. A mission stored in nextMission is cleared when it is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController
{
    public object transmitObject;
    private static StaticMissionContent.Mission _nextMission;

    private static LevelController levelController;
    private List<string> levelStack = new List<string>();          //切换关卡堆栈

    public LevelController()
    {
        levelStack.Add("GamePanel");
    }

    public void backLastLevel()                           //返回上一场景，如果没有上一场景就返回主页
    {
        // With two or more entries the top is popped, and the entry below it is loaded.
        if (levelStack.Count >= 2)
        {
            string lastLevel = levelStack[levelStack.Count - 2];
            string currentLevel = levelStack[levelStack.Count - 1];
            levelStack.RemoveAt(levelStack.Count - 1);
            Application.LoadLevelAsync(lastLevel).allowSceneActivation = true;
        }
        else
        {
            // Here the stack has one entry, so the home scene at index 0 is reloaded.
            string mainPage = levelStack[0];
            if (levelStack.Count > 1)
            {
                levelStack.RemoveRange(1, levelStack.Count - 1);
            }
            Application.LoadLevelAsync(mainPage).allowSceneActivation = true;
        }
    }


    public static LevelController GetInstance()                //获取单例
    {
        if (levelController == null)
        {
            levelController = new LevelController();
        }

        return levelController;
    }

    public void loadLevel(string level)
    {
        Debug.Log("loadLevel:" + level);
        // Removing first moves a revisited scene to the top instead of listing it twice, e.g.
        // [GamePanel, A, B] loading A gives [GamePanel, B, A].
        levelStack.Remove(level);
        levelStack.Add(level);
        Application.LoadLevel(level);
    }

    public AsyncOperation loadLevelAsync(string level)
    {
        levelStack.Remove(level);
        levelStack.Add(level);

        // E.g. [GamePanel, A, B] plus C gives four entries, so A is dropped: [GamePanel, B, C].
        if (levelStack.Count > 3)
        {
            levelStack.RemoveAt(1);
        }

        AsyncOperation op = Application.LoadLevelAsync(level);
        op.allowSceneActivation = true;

        return op;
    }

    public void loadLevelWithClearAndLoadingScen(string level)         //清空堆栈后再加载场景
    {
        // The target itself becomes the only entry, so backLastLevel reloads it.
        levelStack.Clear();
        levelStack.Add(level);
        LoadingScenLogic.levelName = level;
        Application.LoadLevel("loading");
    }

    public void loadLevelWithClearStack(string level)         //清空堆栈后再加载场景
    {
        levelStack.Clear();
        levelStack.Add("GamePanel");
        loadLevel(level);
    }

    public void loadLevelWithLoadingScen(string level)          //通过异步加载
    {
        levelStack.Remove(level);
        levelStack.Add(level);

        if (levelStack.Count > 3)
        {
            levelStack.RemoveAt(1);
        }
        LoadingScenLogic.levelName = level;
        Application.LoadLevel("loading");
    }

    public static StaticMissionContent.Mission nextMission
    {
        get
        {
            // Reading consumes the value, so a second read returns null.
            StaticMissionContent.Mission mission = _nextMission;
            _nextMission = null;
            return mission;
        }
        set { _nextMission = value; }
    }
}
