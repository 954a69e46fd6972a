/*
 * Task that waits one second of scaled game time in a coroutine and then calls complete(), adding
 * a pause at its place in a task chain.
 */
using UnityEngine;
using System.Collections;

public class TaskScript : Task {

    public override void run()
    {
        StartCoroutine(completeAfterASecond());
    }
    public IEnumerator completeAfterASecond()
    {
        yield return new WaitForSeconds(1.0f);
        complete();
    }
}
