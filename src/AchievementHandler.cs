/*
 * Caches which Social-platform achievements are completed and reports unlocks, keeping one live
 * instance. Start loads the achievement list into the cache. DoAchievementUnlock reports 100%
 * progress only for an authenticated user and a cached, uncompleted id, then stores the report's
 * success flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class AchievementHandler : MonoBehaviour
{
    public static AchievementHandler Instance;

    Dictionary<string, bool> achievementCompleted = new Dictionary<string, bool>();
    
    void Awake()
    {
        // A second copy, or any copy created while StartFlag.isStart is false, destroys itself, so
        // Instance keeps the first one.
        if (Instance != null || StartFlag.isStart == false)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DoListAchievements();
    }

    // Update is called once per frame
    void Update()
    {
    }

    bool CheckAchievement(string id)
    {
        if (this.achievementCompleted.ContainsKey(id) == true)
        {
            return this.achievementCompleted[id];
        }

        // Ids not in the cache count as completed, so nothing is reported for them until
        // DoListAchievements has loaded them.
        return true;
    }

    public void DoAchievementUnlock(string id)
    {
        if (Social.localUser.authenticated && !CheckAchievement(id))
        {
            Social.ReportProgress(id, 100.0f, success => {
                // A failed report stores false, so a later call tries again.
                AddDicCompleted(id, success);
            });
        }
    }

    public void DoListAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.LoadAchievements(achievements => {
                foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
                {
                    AddDicCompleted(achievement.id, achievement.completed);
                }
            });
        }
    }

    void AddDicCompleted(string id, bool completed)
    {
        if (this.achievementCompleted.ContainsKey(id) == true)
        {
            this.achievementCompleted[id] = completed;
        }
        else
        {
            this.achievementCompleted.Add(id, completed);
        }
    }
}
