/*
 * Runs queued event tasks (server events turned into reward dialogs) one at a time while it is
 * not paused. It starts paused: StartUpManager.startUpComplete resumes it once the main menu is
 * up. The next task starts in Update, never inside resume() or addTaskQueue(), so whatever the
 * caller does right after (startUpComplete clears the dialog stack) cannot undo it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskQueue : MonoBehaviour
{
	private List<Task> queue = new List<Task> ();
	private Task current;
	private bool paused = true;

	public void addTaskQueue (Task task)
	{
		queue.Add (task);
	}

	public void pause ()
	{
		paused = true;
	}

	public void resume ()
	{
		paused = false;
	}

	// Drops the waiting tasks and stops waiting for the one under way.
	public void clear ()
	{
		queue.Clear ();
		current = null;
	}

	void Update ()
	{
		if (paused || current != null || queue.Count == 0) {
			return;
		}
		current = queue [0];
		queue.RemoveAt (0);
		current.taskCompleteDelegate = taskFinished;
		current.taskErrorDelegate = taskFinished;
		current.start ();
	}

	void taskFinished (Task task)
	{
		if (task == current) {
			current = null;
		}
	}
}
