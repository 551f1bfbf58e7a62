/*
 * Forwards incoming socket events from the global event channel and returns logic results to the
 * socket side as "response" messages, buffering those responses in a FIFO queue. A response goes
 * out at once only while the queue gate is open and nothing is already waiting. Otherwise it is
 * queued until "on_socket_get" releases one entry or "on_socket_queue" with true drains the queue.
 * "internet_close" results skip the queue entirely.
 */
using SevensConsole;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerAssigner : AssignerBase, IAssigner
{
    private bool QueueEnable;

    /// <summary>
    /// Each entry is the full argument array later handed to SendActiveLogic unchanged.
    /// </summary>
    private Queue<object[]> queue = new Queue<object[]>();

    public string debug = string.Empty;

    public MultiplayerAssigner()
    {
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_socket":                
                Do("Do", args.Args);
                break;
            
            case "on_socket_queue":
                SetEnable((bool)args[0]);
                break;

            case "on_socket_get":
                PullQueue();
                break;
        }
    }
    
    protected override void HandleOnResult (object sender, LogicEventArgs args)
    {
		// A closed connection is reported straight away, ahead of any queued responses.
		if(args.EventName == "internet_close"){
			SendActiveLogic(new object[]{args.EventName});
			return;
		}
		
        if (args.Args.Length == 0)
        {   
            SendLogic("response", args.EventName);
        }
        else
        {   
            SendLogic("response", args.EventName, args[0]);
        }   
    }
    
    private void SetEnable (bool enable)
    {
        QueueEnable = enable;
        // PullQueue sets QueueEnable back to true, so passing true empties the whole queue, while
        // passing false skips the loop and closes the gate.
        while (QueueEnable && queue.Count > 0)
        {
            PullQueue();
        }
        RefreshDebug();
    }

    private void PullQueue ()
    {   
        // The gate opens even when the queue is empty, so after one "on_socket_get" later
        // responses are sent directly.
        QueueEnable = true;
        if (queue.Count > 0)
        {
            SendActiveLogic(queue.Dequeue());
        }
    }

    private void SendLogic(params object[] args)
    {
        // Requiring an empty queue keeps order: a new response never overtakes responses queued
        // earlier.
        if (QueueEnable && queue.Count == 0)
        {
            
            SendActiveLogic(args);
        }
        else
        {            
            queue.Enqueue(args);
        }
        RefreshDebug();
    }

    private void RefreshDebug ()
    {
        debug = string.Concat("Queue: ", queue.Count, "; Enable: ", QueueEnable);
    }

}
