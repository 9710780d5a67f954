/*
 * Checks hiring workers: the price of 50 coins, the limit of three, the store when coins are
 * short, and a worker's trip into the mine and back with its reward.
 */
using UnityEngine;
using Xunit;

public class WorkerTests : LevelTest
{
    [Fact]
    public void AWorkerGoesIntoTheMineAndPaysAtTheRewardPoint()
    {
        Play();
        L.Do("worker");
        Assert.Equal(950, L.Coins.TotalAmount);
        Assert.Equal("1 / 3", Text("Workers"));
        var worker = UnityEngine.Object.FindObjectOfType<WorkerAI>().gameObject;
        // Inside the mine by 2.6 s, out and running down by 3.6 s; within four more seconds 10
        // coins are paid and it runs up.
        Engine.Run(2.6f);
        Assert.False(worker.activeSelf);
        Engine.Run(1);
        Assert.True(worker.activeSelf);
        Assert.Equal("RunDown", worker.GetComponent<Animator>().state);
        string log = Printed(() => Engine.Run(4));
        Assert.Contains("Reward Coins", log);
        Assert.Equal(960, L.Coins.TotalAmount);
        Assert.Equal("RunUp", worker.GetComponent<Animator>().state);
    }

    [Fact]
    public void AtTheLimitTheToastShowsAndNoCoinsAreTaken()
    {
        Saved(coins: 190);
        Play();
        L.Do("worker");
        L.Do("worker");
        L.Do("worker");
        // Three hires at 50 take 150 of 190; the fourth hits the limit and costs nothing.
        Assert.Equal(40, L.Coins.TotalAmount);
        string log = Printed(() => L.Do("worker"));
        Assert.Contains("Toast: Worker Limit Reached", log);
        Assert.Equal(40, L.Coins.TotalAmount);
        Assert.Equal("3 / 3", Text("Workers"));
        Assert.False(L.Store.activeSelf);
    }

    [Fact]
    public void ShortOfCoinsTheStoreOpens()
    {
        Saved(coins: 40);
        Play();
        L.Do("worker");
        Assert.True(L.Store.activeSelf);
        Assert.Equal("0 / 3", Text("Workers"));
    }
}
