/*
 * A unit of start-up or event work on its own GameObject. Subclasses override run() and end it
 * with complete() or error(), either at once or later from a Command callback. A task given child
 * tasks with addTask runs them in the order added (SEQUENCY); it completes when the last child
 * completes and errors as soon as a child errors. A child's GameObject is put under its parent's;
 * no GameObject is destroyed when a task ends: a task that wants its own gone destroys it itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Task : MonoBehaviour
{
	public enum Mode
	{
		SEQUENCY
	}

	public delegate void TaskCompleteDelegate (Task task);

	public delegate void TaskErrorDelegate (Task task);

	public Mode mode;
	public TaskCompleteDelegate taskCompleteDelegate;
	public TaskErrorDelegate taskErrorDelegate;

	private Task parent;
	private List<Task> tasks = new List<Task> ();
	private int current = -1;
	private bool running;
	private bool currentDone;

	public void addTask (Task task)
	{
		task.parent = this;
		task.transform.parent = transform;
		tasks.Add (task);
	}

	public void start ()
	{
		run ();
	}

	public virtual void run ()
	{
		current = -1;
		runNext ();
	}

	// A child that completes inside its own run() only marks itself done and this loop starts the
	// next one, so children that finish at once neither nest on the stack nor run inside the
	// previous child's code.
	private void runNext ()
	{
		running = true;
		do {
			currentDone = false;
			current++;
			if (current >= tasks.Count) {
				running = false;
				complete ();
				return;
			}
			tasks [current].start ();
		} while (currentDone);
		running = false;
	}

	private void childComplete (Task task)
	{
		if (running) {
			currentDone = true;
		} else {
			runNext ();
		}
	}

	public void complete ()
	{
		if (taskCompleteDelegate != null) {
			taskCompleteDelegate (this);
		}
		if (parent != null) {
			parent.childComplete (this);
		}
	}

	public void error ()
	{
		if (taskErrorDelegate != null) {
			taskErrorDelegate (this);
		}
		if (parent != null) {
			parent.error ();
		}
	}
}
