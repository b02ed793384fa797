-- Herd-level scores (mobility, condition): AnimalManager.HerdEvent through DataAccess.SetFlockMobility and ListScores
CREATE TABLE [HerdScore] (
    [HerdScoreID] bigint IDENTITY(1,1) PRIMARY KEY,
    [InternalHerdID] bigint NOT NULL,
    [InternalUserID] bigint NULL,
    [FieldSize] bigint NULL,
    [NoOfAnimals] int NULL,
    [TypeOfScore] nvarchar(50) NULL,
    [PastureType] int NULL,
    [PastureLength] int NULL,
    [AnimalID] int NULL,
    [ScoreZero] int NULL,
    [ScoreOne] int NULL,
    [ScoreTwo] int NULL,
    [ScoreThree] int NULL,
    [ScoreFour] int NULL,
    [ScoreFive] int NULL,
    [DoneDate] datetime NOT NULL,
    [Notes] nvarchar(max) NULL,
    [SheepCategoryID] int NULL
)
GO

CREATE PROCEDURE AddHerdScore @herdId bigint, @userId bigint, @fieldId bigint, @noOfAnimals int, @TypeOfScore nvarchar(50),
    @pastureType int, @pastureLength int, @animalId int, @scoreZero int, @scoreOne int, @scoreTwo int, @scoreThree int,
    @scoreFour int, @scoreFive int, @doneDate datetime, @notes nvarchar(max)
AS
BEGIN
    INSERT INTO [HerdScore] ([InternalHerdID], [InternalUserID], [FieldSize], [NoOfAnimals], [TypeOfScore], [PastureType],
        [PastureLength], [AnimalID], [ScoreZero], [ScoreOne], [ScoreTwo], [ScoreThree], [ScoreFour], [ScoreFive], [DoneDate], [Notes])
    VALUES (@herdId, @userId, @fieldId, @noOfAnimals, @TypeOfScore, @pastureType, @pastureLength, @animalId, @scoreZero,
        @scoreOne, @scoreTwo, @scoreThree, @scoreFour, @scoreFive, @doneDate, @notes)
END
GO

CREATE PROCEDURE GetHerdScoreRecords @fromDate datetime, @toDate datetime, @herdID bigint, @scoreType nvarchar(50)
AS
BEGIN
    SELECT * FROM [HerdScore]
    WHERE [InternalHerdID] = @herdID AND [DoneDate] >= @fromDate AND [DoneDate] <= @toDate AND [TypeOfScore] = @scoreType
    ORDER BY [DoneDate]
END
GO
