/// <summary>
/// Holds five built-in tasks that WorldmapManager copies into its task list at startup. Later task
/// data with the same TaskIndex replaces them in place.
/// </summary>
public class LocalTaskData
{
    /// <summary>
    /// Array position must equal TaskIndex, because InitTaskItems overwrites list slots by
    /// TaskIndex. Each LocationIndex must be unique, because InitLocalTask adds it to dictionaries
    /// with Add.
    /// </summary>
    public static TaskItem[] LocalTaskItems = new TaskItem[]
        {
            new TaskItem()
            {
                TaskIndex = 0,
                TaskType = 2,
                TaskValue = 3,
                LocationIndex = 0,
                ThemeVersion = 1
            },
            new TaskItem()
            {
                TaskIndex = 1,
                TaskType = 2,
                TaskValue = 5,
                LocationIndex = 1,
                ThemeVersion = 1
            },
            new TaskItem()
            {
                TaskIndex = 2,
                TaskType = 2,
                TaskValue = 7,
                LocationIndex = 2,
                ThemeVersion = 1
            },

            new TaskItem()
            {
                TaskIndex = 3,
                TaskType = 1,
                TaskValue = 2,
                LocationIndex = 3,
                ThemeVersion = 1
            },

            new TaskItem()
            {
                TaskIndex = 4,
                TaskType = 3,
                TaskValue = 1,
                LocationIndex = 4,
                ThemeVersion = 1
            }
        };
}
